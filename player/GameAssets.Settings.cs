// The card models' shared materials, one per suit: CardDeckDesignController puts the chosen language's
// card faces on them, and every 3D card of the match scenes draws with them.
using System.Linq;
using UnityEngine;

static partial class GameAssets
{
    static Material[] cardMaterialAssets;
    public static Material[] cardMaterials => cardMaterialAssets ??= Enumerable.Range(0, 4).Select(i => new Material((Shader)null) { name = "Card" + i }).ToArray();
}
