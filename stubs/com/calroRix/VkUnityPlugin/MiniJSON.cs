// Stand-in for the VK plugin's MiniJSON (com.calroRix.VkUnityPlugin.MiniJSON): the same JSON
// reading and writing as Facebook.MiniJSON.
namespace com.calroRix.VkUnityPlugin.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return Facebook.MiniJSON.Json.Deserialize(json); }
        public static string Serialize(object obj) { return Facebook.MiniJSON.Json.Serialize(obj); }
    }
}
