// Stand-in for the Unity engine (UnityEngine): renderers, colliders, physics raycasts (the ray
// hits what the start's pointer is on), cameras, particles, audio sources and the Animator, whose
// animation events the start gives it. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public Material material = new Material((Shader)null);
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }

    public enum ForceMode { Acceleration }
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float mass = 1f, maxAngularVelocity = 7f;
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque / mass; }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    /// <summary>A ray hits the object the pointer is on (Input.pointerTarget); when its collider is off the ray
    /// goes on to what lies under it, the nearest enclosing object whose collider is on, at the pointer's spot.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            GameObject target = Input.pointerTarget;
            if (target == null || !target.activeInHierarchy) return false;
            Collider c = target.GetComponent<Collider>();
            Vector3 point = target.transform.position;
            for (Transform up = target.transform.parent; c != null && !c.enabled; up = up.parent)
            {
                if (up == null) return false;
                if (up.GetComponent<Collider>() != null) { target = up.gameObject; c = up.GetComponent<Collider>(); }
            }
            if (layerMask != -1 && (layerMask & (1 << target.layer)) == 0) return false;
            hit.transform = target.transform;
            hit.point = point;
            return true;
        }
    }

    /// <summary>Screen and world points map one to one (x, y), so the start points at an object by its position.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>(); } }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, p.z - transform.position.z); }
    }

    public class ParticleSystem : Component
    {
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        internal bool emissionEnabled = true;
        internal Burst[] bursts = new Burst[0];

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public Burst GetBurst(int index) { return system.bursts[index]; }
            public void SetBurst(int index, Burst burst) { system.bursts[index] = burst; }
        }
        public struct Burst
        {
            public float time;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        public void Play() { }
        public void PlayDelayed(float delay) { }
        public void Stop() { }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; }

    /// <summary>An animation event: when the state (a trigger, a bool set true; "" the
    /// default state on enable) has played for `time` seconds, `functionName` is sent to the object.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public string state = "";
        public float time;
        public string functionName;
        public AnimationEvent() { }
        public AnimationEvent(string state, float time, string functionName) { this.state = state; this.time = time; this.functionName = functionName; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<KeyValuePair<AnimationEvent, float>> pending = new List<KeyValuePair<AnimationEvent, float>>();

        void Enter(string name)
        {
            foreach (AnimationEvent e in events.Where(e => e.state == name))
                pending.Add(new KeyValuePair<AnimationEvent, float>(e, Time.time + e.time));
        }
        internal override void EngineEnabled() { pending.Clear(); Enter(""); }
        internal override void EngineDisabled() { pending.Clear(); }
        internal override void EngineUpdate()
        {
            foreach (var p in pending.ToList())
                if (p.Value <= Time.time && pending.Remove(p) && gameObject.activeInHierarchy)
                    gameObject.SendMessage(p.Key.functionName, null, SendMessageOptions.DontRequireReceiver);
        }

        public void SetTrigger(string name) { parameters[name] = true; Enter(name); }
        public void SetBool(string name, bool value) { bool was = GetBool(name); parameters[name] = value; if (value && !was) Enter(name); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }
}
