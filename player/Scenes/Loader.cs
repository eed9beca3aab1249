// Scene 1: the loader between scenes.
using UnityEngine;

static partial class Scenes
{
    static void Loader()
    {
        Build.Obj<BetweenScenesController>("BetweenScenesController");
    }
}
