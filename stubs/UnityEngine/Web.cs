// Stand-in for the Unity engine's web access (UnityEngine.WWW, UnityEngine.Networking.UnityWebRequest).
// There is no real network: while the device is online (Application.online) every request answers
// 200 with an empty body (a blank texture for images) on the next frame; while offline it fails.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public readonly string url;
        readonly int frame = EngineLoop.frameCount;
        readonly bool online = Application.online;
        public WWW(string url) { this.url = url; }
        public bool isDone { get { return EngineLoop.frameCount > frame; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return !isDone ? null : online ? null : "Cannot resolve destination host"; } }
        public string text { get { return ""; } }
        public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public bool isNetworkError { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                if (!online) isNetworkError = true;
                op.Complete();
            });
            return op;
        }
        public void Dispose() { }
    }
}
