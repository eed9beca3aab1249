// Stand-in for TextMesh Pro (TMPro.TextMeshPro): a text component as plain data.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.UI.MaskableGraphic
    {
        public string text = "";
    }
}
