// Scene 0: boot, with the managers that live across scene loads.
using UnityEngine;

static partial class Scenes
{
    static void Boot()
    {
    }
}
