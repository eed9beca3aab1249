// Stand-in for the post-processing stack's GraphicsUtils (UnityEngine.PostProcessing): destroys
// the objects it is given.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
