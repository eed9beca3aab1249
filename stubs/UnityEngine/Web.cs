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
        public WWW(string url, WWWForm form) : this(url) { }
        public WWW(string url, byte[] postData) : this(url) { }
        public bool isDone { get { return EngineLoop.frameCount > frame; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return !isDone ? null : online ? null : "Cannot resolve destination host"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return new Texture2D(8, 8) { name = url }; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public void Dispose() { }
    }

    public class WWWForm
    {
        public void AddField(string name, string value) { }
        public void AddField(string name, int value) { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest; }

    public class DownloadHandler : IDisposable
    {
        public string text { get { return ""; } }
        public byte[] data { get { return new byte[0]; } }
        public void Dispose() { }
    }
    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get { return new Texture2D(8, 8); } }
        public static Texture2D GetContent(UnityWebRequest www) { return new Texture2D(8, 8); }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url, method = "GET";
        public DownloadHandler downloadHandler = new DownloadHandler();
        public int timeout;
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return false; } }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public void SetRequestHeader(string name, string value) { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            bool online = Application.online;
            EngineLoop.Post(() =>
            {
                isDone = true;
                if (online) responseCode = 200;
                else { isNetworkError = true; error = "Cannot resolve destination host"; }
                op.Complete();
            });
            return op;
        }
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() }; }
    }
}
