// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass / AndroidJavaObject): calls into
// Java go to the Android activity stand-in (com.unity3d.player.UnityPlayerActivity).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly object target;
        public AndroidJavaObject(string className, object target) { this.className = className; this.target = target; }

        public void Call(string methodName, params object[] args) { Java.Call(this, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Java.Call(this, methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Java.CallStatic(className, methodName, args)); }
        public T GetStatic<T>(string fieldName) { return Convert<T>(Java.GetStatic(className, fieldName)); }
        /// <summary>
        /// This does nothing, whereas Unity's Dispose releases the Java reference. No Java objects
        /// exist here, so there is nothing to free.
        /// </summary>
        public void Dispose() { }

        static T Convert<T>(object value) { return value == null ? default(T) : (T)value; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (object)null) { }
    }

    static class Java
    {
        internal static object Call(AndroidJavaObject o, string m, object[] a) { return com.unity3d.player.UnityPlayerActivity.Call(o.className, o.target, m, a); }
        internal static object CallStatic(string c, string m, object[] a) { return com.unity3d.player.UnityPlayerActivity.CallStatic(c, m, a); }
        internal static object GetStatic(string c, string f) { return com.unity3d.player.UnityPlayerActivity.GetStatic(c, f); }
    }
}
