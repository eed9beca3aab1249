// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.SceneManagement,
// UnityEngine.EventSystems, UnityEngine.SocialPlatforms): events, scene loading through the start, an event
// trigger's press and release.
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
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>Loading a scene destroys the current one's objects (not the kept ones) at the end of
    /// the frame and asks the start (EngineLoop.sceneBuilder) to build the new one.</summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineLoop.RequestSceneAsync(sceneBuildIndex); }
        internal static void RaiseLoaded(int index) { sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.EventSystems
{
    // TalonController imports this namespace and uses nothing from it.
    public class EventSystem : Behaviour { }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }
    public class BaseEventData { }

    /// <summary>Raises its PointerDown entries when a press begins on its object (or one below it), its PointerUp entries at that press's release.</summary>
    public class EventTrigger : Behaviour
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        bool pressed;

        internal override void EngineUpdate()
        {
            if (Input.PressedOn(transform)) { pressed = true; Raise(EventTriggerType.PointerDown); }
            else if (pressed && !Input.GetMouseButton(0)) { pressed = false; Raise(EventTriggerType.PointerUp); }
        }

        void Raise(EventTriggerType type) { foreach (Entry e in triggers.Where(e => e.eventID == type)) e.callback.Invoke(new BaseEventData()); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // AchievementsController imports this namespace and uses nothing from it.
    public interface ILocalUser { }
}
