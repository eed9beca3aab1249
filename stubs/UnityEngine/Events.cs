// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.SceneManagement,
// UnityEngine.EventSystems, UnityEngine.SocialPlatforms): events, scene loading through the start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        // Not readonly: Instantiate copies the listeners a prefab was built with, bound to the copy.
        internal List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() { calls.Clear(); }
        public int GetPersistentEventCount() { return calls.Count; }
        protected void Call(params object[] args)
        {
            foreach (Delegate d in calls.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { Call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Call(arg0, arg1); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return "Scene" + buildIndex; } }
        public bool isLoaded { get { return true; } }
    }

    /// <summary>Loading a scene destroys the current one's objects (not the kept ones) at the end of
    /// the frame and asks the start (EngineLoop.sceneBuilder) to build the new one.</summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings { get { return 6; } }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineLoop.RequestSceneAsync(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineLoop.ActiveScene }; }
        internal static void RaiseLoaded(int index) { sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public Vector2 position; }
    public class EventSystem : Behaviour { public static EventSystem current; public bool IsPointerOverGameObject() { return false; } }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { string userName { get; } }
}
