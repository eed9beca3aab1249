// Stand-in for the Unity engine: the player loop. The start (player/) builds scenes through
// sceneBuilder and runs Frame(); everything here follows Unity's order: Awake and OnEnable when
// an object becomes active, Start before the first Update, Update, invokes and coroutines,
// LateUpdate, end of frame, then destruction and scene loads. An outside SDK's callback may run on
// a thread of its own (RunOnSdkThread); Invoke called there throws, as off Unity's main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Builds scene N with the game's components; false when there is no such scene.</summary>
        public static Func<int, bool> sceneBuilder;
        /// <summary>True while a scene is being built: activation messages wait for the end of the build.</summary>
        public static bool building;
        public static bool quitRequested;
        public static int frameCount;
        public static bool paused;

        static int activeScene;
        static int pendingScene = -1;
        static AsyncOperation pendingAsync;
        static int suppress;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> lifecycle = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static List<Action> posted = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; public int frame; }

        /// <summary>The device's folder (PLAYER_DATA): PlayerPrefs, ids, accounts.</summary>
        public static string DataFolder
        {
            get { return Folder("PLAYER_DATA", Path.Combine(Directory.GetCurrentDirectory(), ".player")); }
        }
        /// <summary>The folder shared by all devices on this machine (PLAYER_SERVER).</summary>
        public static string ServerFolder
        {
            get { return Folder("PLAYER_SERVER", Path.Combine(Path.GetTempPath(), "player-server")); }
        }
        static string Folder(string variable, string fallback)
        {
            string dir = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(dir)) dir = fallback;
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs an action at the start of the next frame (answers of outside services).</summary>
        public static void Post(Action action) { lock (posted) posted.Add(action); }

        /// <summary>
        /// Only AddInvoke reads this flag, so other engine calls made inside such a callback run in
        /// this stub; Unity throws for most of its API when it is called off the main thread.
        /// </summary>
        [ThreadStatic] static bool sdkThread;
        /// <summary>Runs an outside SDK's callback on a thread of its own, as an Android SDK raises it, and
        /// waits for it; what it throws is logged, as Unity logs it.</summary>
        public static void RunOnSdkThread(Action action)
        {
            var thread = new System.Threading.Thread(() =>
            {
                sdkThread = true;
                try { action(); } catch (Exception e) { Debug.LogException(e); }
            });
            thread.Start();
            thread.Join();
        }

        // ---------------- registry ----------------
        internal static void Register(GameObject go) { go.scene = activeScene; objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToList(); }
        internal static IEnumerable<Component> LiveComponents()
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();
        }

        /// <summary>Marks a hierarchy as an asset (a prefab): no lifecycle, not found, kept across loads.</summary>
        public static void MakeAsset(GameObject go) { foreach (GameObject g in go.transform.Subtree()) g.isAsset = true; }

        // ---------------- lifecycle ----------------
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour) SerializedDefaults(c, 0);
            lifecycle.Add(c);
            if (suppress == 0 && !building && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) CallMessage(b, "Awake");
            }
            if (b.enabledValue && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                if (b is MonoBehaviour) CallMessage(b, "OnEnable");
                b.EngineEnabled();
            }
        }

        static void Sleep(Component c, bool stopCoroutines)
        {
            var b = c as Behaviour;
            if (b == null) return;
            if (b.enableCalled)
            {
                b.enableCalled = false;
                if (b is MonoBehaviour) CallMessage(b, "OnDisable");
                b.EngineDisabled();
            }
            if (stopCoroutines && b is MonoBehaviour mb) StopCoroutines(mb, co => true);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || suppress > 0 || go.isAsset) return;
            foreach (GameObject g in go.transform.Subtree().ToList())
            {
                if (nowActive)
                {
                    foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) Wake(c);
                }
                else if (ActiveBelow(g, go))
                {
                    foreach (Component c in g.components.ToList()) Sleep(c, true);
                }
            }
        }

        static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t != null && t != top.transform; t = t.parentValue)
                if (!t.gameObject.activeSelfValue) return false;
            return true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || suppress > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) Wake(b); else Sleep(b, false);
        }

        internal static void ParentChanged(Transform t, Transform oldParent, bool wasActive)
        {
            if (building || suppress > 0 || t.gameObject.isAsset) return;
            bool now = t.gameObject.activeInHierarchy;
            if (wasActive != now)
            {
                foreach (GameObject g in t.Subtree().ToList())
                {
                    if (now) { foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) Wake(c); }
                    else if (ActiveBelow(g, t.gameObject) && t.gameObject.activeSelfValue) foreach (Component c in g.components.ToList()) Sleep(c, true);
                }
            }
            ChildrenChanged(oldParent);
            ChildrenChanged(t.parentValue);
        }

        static void ChildrenChanged(Transform parent)
        {
            if (parent == null || !parent.gameObject.activeInHierarchy) return;
            foreach (var mb in parent.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) CallMessage(mb, "OnTransformChildrenChanged");
        }

        // ---------------- messages by name ----------------
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo m;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out m)) return m;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && (args < 0 || x.GetParameters().Length == args));
                    if (m != null) break;
                }
                methodCache[key] = m;
            }
            return m;
        }

        /// <summary>Calls a Unity message (Awake, Start, OnApplicationPause ...) if the object has it.</summary>
        public static object CallMessage(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            return m == null ? null : Run(target, m, args);
        }

        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>Calls a method by name with no argument or one (SendMessage, Invoke, StartCoroutine).</summary>
        internal static object InvokeMethod(MonoBehaviour mb, string name, object value, bool quiet)
        {
            MethodInfo m = (value == null ? FindMethod(mb.GetType(), name, 0) : null) ?? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                if (!quiet) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return Run(mb, m, args);
        }

        internal static bool CallByName(MonoBehaviour mb, string name, object value, bool quiet)
        {
            MethodInfo m = (value == null ? FindMethod(mb.GetType(), name, 0) : null) ?? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            Run(mb, m, args);
            return true;
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                co.frame = frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.frame >= frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeAt;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (y is AsyncOperation op) return op.isDone;
            if (y is Coroutine other) return other.done;
            return true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co, endOfFrame)) Step(co);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && which(co)) co.done = true;
        }

        // ---------------- invokes ----------------
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            if (sdkThread) throw new UnityException("Invoke can only be called from the main thread.");
            invokes.Add(new InvokeEntry { owner = mb, method = method, time = Time.time + time, rate = rate, frame = frameCount });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(e) || e.time > Time.time || e.frame >= frameCount) continue;
                if (Object.IsNull(e.owner)) { invokes.Remove(e); continue; }
                if (e.rate > 0f) e.time += e.rate; else invokes.Remove(e);
                InvokeMethod(e.owner, e.method, null, false);
            }
        }

        // ---------------- destruction ----------------
        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.transform.Subtree().ToList();
                foreach (GameObject g in tree) foreach (Component c in g.components.ToList()) Sleep(c, true);
                foreach (GameObject g in tree) foreach (Component c in g.components.ToList()) Finish(c);
                Transform parent = go.transform.parentValue;
                if (parent != null) { parent.children.Remove(go.transform); go.transform.parentValue = null; ChildrenChanged(parent); }
                foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); }
            }
            else if (obj is Component c)
            {
                Sleep(c, true);
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                CancelInvokes(mb, null);
                StopCoroutines(mb, co => true);
            }
            c.destroyed = true;
            lifecycle.Remove(c);
        }

        // ---------------- scenes ----------------
        internal static void RequestScene(int index) { pendingScene = index; }
        internal static AsyncOperation RequestSceneAsync(int index)
        {
            pendingScene = index;
            pendingAsync = new AsyncOperation();
            return pendingAsync;
        }

        /// <summary>Unloads the current scene (objects not kept across loads) and builds scene N.</summary>
        public static void LoadSceneNow(int index)
        {
            foreach (GameObject g in objects.Where(o => o.transform.parentValue == null && !o.keptAcrossLoads && !o.isAsset && !o.destroyed).ToList())
                DestroyNow(g);
            activeScene = index;
            building = true;
            bool built;
            try { built = sceneBuilder != null && sceneBuilder(index); }
            finally { building = false; }
            if (!built) Debug.LogError("Scene with build index " + index + " couldn't be loaded");
            foreach (GameObject root in objects.Where(o => o.scene == index && o.transform.parentValue == null && !o.isAsset).ToList())
                foreach (GameObject g in root.transform.Subtree().ToList())
                    foreach (Component c in g.components.ToList())
                        if (g.activeInHierarchy) Wake(c);
            SceneManagement.SceneManager.RaiseLoaded(index);
        }

        // ---------------- the frame ----------------
        public static void Frame(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            List<Action> now;
            lock (posted) { now = posted; posted = new List<Action>(); }
            foreach (Action a in now)
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }

            foreach (Component c in lifecycle.ToList())
            {
                if (c is MonoBehaviour mb && mb.enableCalled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (CallMessage(mb, "Start") is IEnumerator r) StartCoroutine(mb, r, null);
                }
            }
            // FixedUpdate runs exactly once each frame here, whatever dt is; Unity runs it zero or
            // more times a frame on a fixed timestep.
            Each("FixedUpdate");
            // A behaviour enabled during this pass is first updated in the next frame.
            foreach (Component c in lifecycle.Where(x => x is Behaviour e && e.enableCalled).ToList())
            {
                var b = c as Behaviour;
                if (b == null || !b.enableCalled || b.destroyed) continue;
                if (b is MonoBehaviour mb) { if (mb.started) CallMessage(mb, "Update"); }
                else b.EngineUpdate();
            }
            RunInvokes();
            StepCoroutines(false);
            Each("LateUpdate");
            StepCoroutines(true);
            Input.EndFrame();

            foreach (var d in destroyQueue.ToList())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                AsyncOperation op = pendingAsync;
                pendingScene = -1; pendingAsync = null;
                LoadSceneNow(index);
                // An async load finishes at the end of the same frame that asked for it; Unity
                // spreads it over later frames and reports progress meanwhile.
                if (op != null) op.Complete();
            }
        }

        static void Each(string message)
        {
            foreach (Component c in lifecycle.ToList())
                if (c is MonoBehaviour mb && mb.enableCalled && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message, 0) != null)
                    CallMessage(mb, message);
        }

        /// <summary>The device goes to the background (true) or comes back (false).</summary>
        public static void SetPaused(bool pause)
        {
            paused = pause;
            foreach (Component c in lifecycle.ToList())
                if (c is MonoBehaviour mb && mb.enableCalled && !mb.destroyed)
                {
                    CallMessage(mb, "OnApplicationPause", pause);
                    CallMessage(mb, "OnApplicationFocus", !pause);
                }
        }

        /// <summary>Unity's serializer leaves no serialized string, list, array, event or
        /// [Serializable] object null: give them empty values as a loaded scene has.</summary>
        internal static void SerializedDefaults(object obj, int depth)
        {
            // Nesting stops past depth 6 here, so deeper [Serializable] fields stay null; Unity's
            // serializer fills them down to its limit of 10 levels.
            if (depth > 6) return;
            foreach (FieldInfo f in CopiedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || f.DeclaringType.Assembly == engineAssembly) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray && Copyable(t, false)) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t, false)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType && !t.IsAbstract && Copyable(t, false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    f.SetValue(obj, value);
                    if (!(value is Events.UnityEventBase)) SerializedDefaults(value, depth + 1);
                }
            }
        }

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>();
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            suppress++;
            GameObject root;
            try
            {
                root = CopyTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(pair.Key is Transform)) CopyFields(from, (Component)pair.Value, map);
                    else if (pair.Key is Transform ft) CopyFields(ft, (Transform)pair.Value, map);
                root.name = src.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
            }
            finally { suppress--; }
            if (!building && root.activeInHierarchy) ActiveChanged(root, true);
            if (parent != null) ChildrenChanged(parent);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { activeSelfValue = src.activeSelfValue, tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1))
            {
                Component copy = go.components.FirstOrDefault(x => x.GetType() == c.GetType() && !map.ContainsValue(x) && x != go.transform) ?? go.AddComponent(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly engineAssembly = typeof(EngineLoop).Assembly;

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t == typeof(Transform) && (f.Name == "parentValue" || f.Name == "children")) continue;
                    if (t == typeof(MonoBehaviour)) continue;
                    if (t.Assembly == engineAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (!Copyable(f.FieldType, f.DeclaringType.Assembly == engineAssembly)) continue;
                f.SetValue(to, DeepCopy(v, map));
            }
        }

        static bool Copyable(Type t, bool engine)
        {
            if (engine) return !typeof(Delegate).IsAssignableFrom(t);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0], false);
            // Any type marked [Serializable] passes here, which includes Dictionary and HashSet.
            // Instantiate therefore deep-copies such fields in this stub, while Unity's serializer
            // skips them and the clone keeps whatever its constructor or field initializers give.
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object DeepCopy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Delegate d)
                return d.Target is Object target && map.TryGetValue(target, out object nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(DeepCopy(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(DeepCopy(e, map));
                return copy;
            }
            if (v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = DeepCopy(e.Value, map);
                return copy;
            }
            object inst = Activator.CreateInstance(t, true);
            CopyFields(v, inst, map);
            return inst;
        }
    }
}
