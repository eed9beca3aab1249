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
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool isVisible { get { return gameObject.activeInHierarchy && enabled; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }
    public class TrailRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public Font font;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class MeshCollider : Collider { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque / mass; }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    /// <summary>A ray hits the object the pointer is on (Input.pointerTarget); when its collider is off the ray
    /// goes on to what lies under it, the nearest enclosing object whose collider is on, at the pointer's spot.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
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
            hit.collider = c;
            hit.point = point;
            hit.distance = Vector3.Distance(ray.origin, hit.point);
            return true;
        }
        public static RaycastHit[] RaycastAll(Ray ray) { return Raycast(ray, out RaycastHit h) ? new[] { h } : new RaycastHit[0]; }
    }

    public class LayerMask
    {
        public static int GetMask(params string[] names) { return -1; }
        public static int NameToLayer(string name) { return 0; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>Screen and world points map one to one (x, y), so the start points at an object by its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>(); } }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, p.z - transform.position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public MainModule main { get { return new MainModule { system = this }; } }
        internal bool emissionEnabled = true;
        internal MinMaxCurve rate = new MinMaxCurve(10f);
        internal MinMaxGradient color = new MinMaxGradient(Color.white);
        internal float speed = 1f;
        internal Burst[] bursts = new Burst[0];

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return system.rate; } set { system.rate = value; } }
            public float rateOverTimeMultiplier { get { return system.rate.constant; } set { system.rate = new MinMaxCurve(value); } }
            public void SetBursts(Burst[] bursts) { system.bursts = bursts; }
            public Burst GetBurst(int index) { return system.bursts[index]; }
            public void SetBurst(int index, Burst burst) { system.bursts[index] = burst; }
            public int burstCount { get { return system.bursts.Length; } }
        }
        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get { return system.color; } set { system.color = value; } }
            public float simulationSpeed { get { return system.speed; } set { system.speed = value; } }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
            public Burst(float time, short count) { this.time = time; minCount = maxCount = count; }
            public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool mute, loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

    /// <summary>An animation event: when the state (a trigger, a bool set true, a played state; "" the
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

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime, length;
        public bool IsName(string name) { return state == name; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<KeyValuePair<AnimationEvent, float>> pending = new List<KeyValuePair<AnimationEvent, float>>();
        string state = "";

        void Enter(string name)
        {
            state = name;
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
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { bool was = GetBool(name); parameters[name] = value; if (value && !was) Enter(name); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Play(string stateName) { Enter(stateName); }
        public void Play(string stateName, int layer) { Enter(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
        public void Rebind() { parameters.Clear(); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state, normalizedTime = 1f, length = 1f }; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class CanvasRenderer : Component { }
    public class Canvas : Behaviour { public int sortingOrder; public string sortingLayerName = "Default"; public bool overrideSorting; public Camera worldCamera; public static void ForceUpdateCanvases() { } }
    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true, blocksRaycasts = true; }
}
