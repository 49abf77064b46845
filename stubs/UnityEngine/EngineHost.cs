// Stand-in for the Unity engine's player loop. Not a Unity class: it is what the host (the example
// or a test) calls to do the engine's part: run one frame with a given delta time, register the
// builders of scenes and assets by name, build a scene, and reset the world between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs each frame as one pass from RunFrame and never calls FixedUpdate, unlike Unity's player
    /// loop, which calls FixedUpdate and steps physics at a fixed timestep that can run zero or
    /// several times per rendered frame.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>();
        internal static int building, buildingAsset;
        static readonly object NextFrame = new object(), EndOfFrame = new object();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        /// <summary>Where the shipped data files are read from (text assets, asset lists).</summary>
        public static string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        /// <summary>Registers a scene builder; build indices follow the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Registers the builder of an asset (a prefab) that Resources or an AssetBundle loads by name.</summary>
        public static void RegisterAsset(string path, Func<Object> build)
        {
            assetBuilders[path] = build;
            assetCache.Remove(path);
        }

        /// <summary>Builds objects as a scene does: every Awake and OnEnable runs once all of them exist.</summary>
        public static void Build(Action build)
        {
            building++;
            int first = objects.Count;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.Skip(first).ToArray()) Deserialized(go);
            if (building == 0)
                foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToArray())
                    if (go.activeInHierarchy) Activate(go);
        }

        /// <summary>Builds an asset: its objects stay out of the scene, awake nothing and are never updated.</summary>
        internal static Object BuildAsset(Func<Object> build)
        {
            buildingAsset++;
            try
            {
                Object asset = build();
                GameObject go = asset as GameObject;
                if (go != null)
                    foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Deserialized(t.gameObject);
                return asset;
            }
            finally { buildingAsset--; }
        }

        /// <summary>
        /// As Unity's loading of a scene or asset does: the scripts' serialized lists, arrays,
        /// strings and serializable class fields that were left null hold empty values.
        /// </summary>
        static void Deserialized(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
            {
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(b) != null) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        Type ft = f.FieldType;
                        if (ft == typeof(string)) f.SetValue(b, "");
                        else if (ft.IsArray) f.SetValue(b, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(ft));
                        else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                            f.SetValue(b, Activator.CreateInstance(ft));
                    }
                }
            }
        }

        /// <summary>Destroys every object, stops every timer and sets the clock to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            scenes.Clear();
            assetBuilders.Clear();
            assetCache.Clear();
            SceneManagement.SceneManager.Reset();
            AssetBundle.Reset();
            Time.Reset();
            Input.Reset();
            Microphone.Reset();
        }

        /// <summary>Runs one frame: scene loads, Start, Update, invokes, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.Advance(deltaTime);
            Microphone.Record();
            Behaviour[] live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (!b.started && b.awakened && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Trigger contacts are checked once per frame, with the frame's positions, rather than
            // on Unity's fixed physics step.
            Triggers2D();
            foreach (Behaviour b in live)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            RunInvokes();
            ResumeCoroutines(false);
            foreach (Behaviour b in LiveBehaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            // each enabled camera renders (nothing), first telling the scripts on its object
            foreach (Camera cam in LiveBehaviours().OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray())
                foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
                    if (b.isActiveAndEnabled && !b.destroyed) Call(b, "OnPreRender");
            ResumeCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroyQueue.Remove(d);
                    if (d.Key) DestroyNow(d.Key);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given delta time until the given time has passed.</summary>
        public static void RunFor(float seconds, float deltaTime)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) RunFrame(deltaTime);
        }

        static readonly HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>> touching = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();

        /// <summary>
        /// The 2D physics step, as far as triggers: two enabled circles that start to overlap in
        /// x and y, one of them a trigger, send OnTriggerEnter2D to the scripts of both objects.
        /// </summary>
        static void Triggers2D()
        {
            CircleCollider2D[] circles = Object.FindObjectsOfType<CircleCollider2D>();
            var now = new HashSet<KeyValuePair<CircleCollider2D, CircleCollider2D>>();
            for (int i = 0; i < circles.Length; i++)
                for (int j = i + 1; j < circles.Length; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    // Only the trigger flag and the overlap decide a contact here, whereas Unity
                    // also needs a Rigidbody2D on at least one of the two objects and honours the
                    // layer collision matrix.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Vector2 d = (Vector2)(a.transform.position - b.transform.position) + a.offset - b.offset;
                    float r = a.radius * Scale(a) + b.radius * Scale(b);
                    if (d.sqrMagnitude > r * r) continue;
                    var pair = new KeyValuePair<CircleCollider2D, CircleCollider2D>(a, b);
                    now.Add(pair);
                    // A pair that still overlaps sends nothing more, and a pair that separates
                    // sends nothing at all, whereas Unity also sends OnTriggerStay2D and
                    // OnTriggerExit2D.
                    if (touching.Contains(pair)) continue;
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static float Scale(Component c)
        {
            Vector3 s = c.transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
                if (m.isActiveAndEnabled) Call(m, message, arg);
        }

        static Behaviour[] LiveBehaviours()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
        }

        internal static IEnumerable<GameObject> AllGameObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        internal static void Register(GameObject go)
        {
            if (buildingAsset > 0) go.isAsset = true;
            else objects.Add(go);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = m;
            return m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args.Length == 0 ? new object[] { null } : args);
                if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || building > 0 || c.gameObject.isAsset) return;
            if (!b.awakened)
            {
                b.awakened = true;
                Call(b, "Awake");
            }
            if (b.enabledValue && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.isAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Awaken(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (b.onEnableCalled) Disable(b);
                StopCoroutines(b as MonoBehaviour, x => true);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Enable(Behaviour b) { Awaken(b); }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                if (b.awakened) Call(b, "OnDestroy");
                MonoBehaviour mb = b as MonoBehaviour;
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            while (true)
            {
                InvokeEntry due = invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).FirstOrDefault();
                if (due == null) return;
                if (due.repeat > 0f) due.time += due.repeat;
                else invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method);
                else invokes.Remove(due);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, MethodName = methodName, Root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToArray())
            {
                co.finished = true;
                coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (co.stack.Count > 0 && !co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is Coroutine && ((Coroutine)current).finished) continue;
                if (current is IEnumerator && !(current is Coroutine))
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds) co.waitingOn = Time.time + ((WaitForSeconds)current).seconds;
                else if (current is WaitForEndOfFrame) co.waitingOn = EndOfFrame;
                else if (current is Coroutine || current is AsyncOperation) co.waitingOn = current;
                else co.waitingOn = NextFrame;
                co.waitFrame = Time.frameCount;
                return;
            }
            co.finished = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                object w = co.waitingOn;
                bool ready;
                if (endOfFrame) ready = w == EndOfFrame;
                else if (w == EndOfFrame || co.waitFrame >= Time.frameCount) ready = false;
                else if (w is float) ready = Time.time >= (float)w;
                else if (w is Coroutine) ready = ((Coroutine)w).finished;
                else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
                else ready = true;
                if (ready) Advance(co);
            }
        }
    }
}
