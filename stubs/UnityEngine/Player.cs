// Stand-in of the Unity player: the host API (scenes, prefabs, the player loop in real or fast pace, the console)
// and the engine's inner workings (lifecycle, messages, coroutines, destruction, scene loads, on-demand "phantom" objects).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool Fast;
        public static float FrameSeconds = 1f / 30;

        internal static bool building;
        static bool quit;
        static int frame;
        static double lastFrameAt;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        // ---- host API ----
        public static void DeclareScene(string name, Action build) => scenes[name] = build;
        public static void DeclarePrefab(string path, Func<GameObject> build) { prefabs[path] = build; prefabCache.Remove(path); }

        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) MarkDestroyed(r);
            foreach (GameObject r in prefabCache.Values) MarkDestroyed(r);
            roots.Clear(); prefabCache.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); destroyQueue.Clear(); loads.Clear();
            Time.Reset(); Input.Reset(); PlayerPrefs.Load();
            quit = false; frame = 0; lastFrameAt = clock.Elapsed.TotalSeconds;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been declared.");
                return;
            }
            foreach (GameObject r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            build();
        }

        public static bool QuitRequested => quit;

        public static void Frame()
        {
            float dt;
            if (Fast) { WWW.WaitAll(); dt = FrameSeconds; }
            else
            {
                double now = clock.Elapsed.TotalSeconds, next = lastFrameAt + FrameSeconds;
                if (now < next) { Thread.Sleep((int)Math.Ceiling((next - now) * 1000)); now = clock.Elapsed.TotalSeconds; }
                dt = (float)Math.Min(now - lastFrameAt, 1.0 / 3);
                lastFrameAt = now;
            }
            frame++;
            Time.Advance(dt);
            Input.NextFrame();
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            RunStarts();
            float saved = Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                RunCoroutines(1);
            }
            Time.deltaTime = saved;
            CallAll("Update");
            RunCoroutines(0);
            Animation.RunEvents();
            CallAll("LateUpdate");
            RunCoroutines(2);
            ProcessDestroys();
            ProcessLoads();
        }

        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end) Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds - 1e-4f;
            while (!done())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        // "Root/a/b" among the active roots; real objects before phantoms, active ones before inactive.
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            GameObject root = FindRoot(parts[0], true);
            if (root is null) return null;
            Transform t = root.transform;
            for (int i = 1; i < parts.Length && t is not null; i++) t = t.Child(parts[i], true) ?? t.Child(parts[i], false);
            return t?.gameObject;
        }

        // The console's send: SendMessage(method, arg) with arg converted to the receiver's parameter type.
        public static void Send(string path, string method, string arg = null)
        {
            GameObject go = FindPath(path);
            if (go is null) { Debug.LogError("send: no object at " + path); return; }
            if (arg == null) { Message(go, method, null, false, SendMessageOptions.RequireReceiver); return; }
            Type type = typeof(string);
            foreach (Component c in go.components)
            {
                MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), method, 1) : null;
                if (m != null) { type = m.GetParameters()[0].ParameterType; break; }
            }
            object value;
            if (type == typeof(GameObject)) value = FindPath(arg);
            else if (type == typeof(Transform)) value = FindPath(arg)?.transform;
            else if (type.IsEnum) value = Enum.Parse(type, arg, true);
            else if (type == typeof(string) || type == typeof(object)) value = arg;
            else value = Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            Message(go, method, value, true, SendMessageOptions.RequireReceiver);
        }

        public static void Key(KeyCode key) => Input.Press(key);

        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null) { foreach (GameObject r in roots.ToArray()) ShowObject(r, 0, sb); }
            else
            {
                GameObject go = FindPath(path);
                if (go is null) sb.AppendLine("(nothing at " + path + ")"); else ShowObject(go, 0, sb);
            }
            return sb.ToString();
        }

        static void ShowObject(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            if (go.phantom) sb.Append(" ?");
            foreach (Component c in go.components)
            {
                if (c.destroyed) continue;
                Type t = c.GetType();
                object text = null;
                try { text = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null)?.GetValue(c) ?? t.GetField("text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(c); }
                catch (Exception) { }
                if (text is string s && s.Length > 0) sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
            }
            sb.AppendLine();
            foreach (Transform child in go.transform.children.ToArray()) ShowObject(child.gameObject, depth + 1, sb);
        }

        // Real pace unless Fast; reads commands between frames; runs on after the input ends until quit.
        public static void RunConsole(TextReader input, TextWriter output)
        {
            var queue = new ConcurrentQueue<string>();
            var reader = new Thread(() => { string l; while ((l = input.ReadLine()) != null) queue.Enqueue(l); }) { IsBackground = true };
            reader.Start();
            float waitUntil = 0;
            while (!quit)
            {
                if (Time.unscaledTime >= waitUntil && queue.TryDequeue(out string line))
                {
                    string[] p = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length == 0 || p[0].StartsWith("#")) continue;
                    try
                    {
                        switch (p[0])
                        {
                            case "send" when p.Length >= 3: Send(p[1], p[2], p.Length > 3 ? p[3] : null); break;
                            case "key" when p.Length == 2: Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
                            case "wait" when p.Length == 2: waitUntil = Time.unscaledTime + float.Parse(p[1], CultureInfo.InvariantCulture); break;
                            case "show": output.Write(Show(p.Length > 1 ? line.Trim().Substring(5).Trim() : null)); output.Flush(); break;
                            case "quit": Application.Quit(); break;
                            default: output.WriteLine("unknown command: " + line); break;
                        }
                    }
                    catch (Exception e) { output.WriteLine(p[0] + ": " + e.Message); }
                    continue;
                }
                Frame();
            }
            output.Flush();
        }

        // ---- the engine's workings ----
        internal static void Register(GameObject go)
        {
            if (go.transform.m_Parent is null && !go.template && !go.destroyed && !roots.Contains(go)) roots.Add(go);
        }
        internal static void Unregister(GameObject go) => roots.Remove(go);

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static GameObject FindRoot(string name, bool activeOnly)
        {
            GameObject phantomOne = null;
            foreach (GameObject r in roots)
                if (r.name == name && !r.destroyed && (!activeOnly || r.activeInHierarchy))
                {
                    if (!r.phantom) return r;
                    phantomOne ??= r;
                }
            return phantomOne;
        }

        // An object the scene would hold, made where it was looked for: live, yet equal to null.
        internal static Transform MakePhantom(string name, Transform parent)
        {
            var go = new GameObject(name, false) { phantom = true };
            if (parent is null) Register(go);
            else { go.transform.m_Parent = parent; parent.children.Add(go.transform); }
            return go.transform;
        }

        internal static GameObject Prefab(string path)
        {
            if (prefabCache.TryGetValue(path, out GameObject p)) return p;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            bool saved = building;
            building = true;
            try { p = build(); }
            finally { building = saved; }
            p.template = true;
            roots.Remove(p);
            return prefabCache[path] = p;
        }

        internal static void Added(Component c)
        {
            Track(c);
            Refresh(c);
        }

        internal static void Track(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        // Brings a behaviour's lifecycle in line with its object's state: Awake on first activation, OnEnable/OnDisable,
        // Start queued, coroutines stopped when the object goes inactive.
        internal static void Refresh(Component c)
        {
            if (c is not MonoBehaviour mb || mb.destroyed || mb.m_GameObject is null) return;
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake");
                if (mb.destroyed) return;
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool on = active && mb.m_Enabled;
            if (on && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                if (!mb.started) pendingStart.Add(mb);
                Invoke(mb, "OnEnable");
            }
            else if (!on && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Invoke(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb, _ => true);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.destroyed || mb.started || !mb.enabledCalled) continue;
                    mb.started = true;
                    // An IEnumerator Start only has its enumerator made and dropped here, so its
                    // body never runs; Unity runs such a Start as a coroutine.
                    Invoke(mb, "Start");
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabledCalled && !mb.destroyed) Invoke(mb, method);
        }

        static void Invoke(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, 0);
            if (m != null) Call(m, mb, null);
        }

        static void Call(MethodInfo m, object target, object arg)
        {
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method by name declared on the type or its bases (private ones too); argc -1 takes any of 0 or 1 parameters.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == argc || (argc == -1 && n <= 1))) { found = m; break; }
                }
            return methods[(type, name, argc)] = found;
        }

        internal static void Message(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            if (!Deliver(go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // Unity's rule: every script on an active object with a method of that name gets it; a parameterless one ignores the value.
        internal static bool Deliver(GameObject go, string method, object value, bool hasValue)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is not MonoBehaviour || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method, 1);
                if (m != null && !(value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) m = null;
                if (m == null || !hasValue) m = FindMethod(c.GetType(), method, 0) ?? m;
                if (m == null) continue;
                any = true;
                Call(m, c, value);
            }
            return any;
        }

        internal static void Quit()
        {
            if (quit) return;
            quit = true;
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.enabledCalled && !mb.destroyed) Invoke(mb, "OnApplicationQuit");
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
            if (owner.m_GameObject is null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines) if (!c.done && ReferenceEquals(c.owner, owner) && which(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.waitFrame = frame;
            if (c.wait is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
        }

        // phase 0: after Update (null, WaitForSeconds, WWW, AsyncOperation, nested Coroutine), 1: after FixedUpdate, 2: end of frame.
        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready = phase switch
                {
                    1 => c.wait is WaitForFixedUpdate,
                    2 => c.wait is WaitForEndOfFrame,
                    _ => c.wait switch
                    {
                        WaitForFixedUpdate or WaitForEndOfFrame => false,
                        WaitForSeconds => Time.time >= c.waitUntil && frame > c.waitFrame,
                        WWW w => w.isDone,
                        AsyncOperation a => a.isDone,
                        Coroutine n => n.done,
                        _ => frame > c.waitFrame,
                    },
                };
                if (ready) Step(c);
            }
        }

        // ---- destruction and scene loads ----
        internal static void QueueDestroy(Object o, float at) => destroyQueue.Add(new KeyValuePair<Object, float>(o, at));

        static void ProcessDestroys()
        {
            var due = destroyQueue.FindAll(d => d.Value <= Time.time);
            destroyQueue.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent is null) roots.Remove(go); else go.transform.m_Parent.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component comp) { DestroyComponent(comp); comp.m_GameObject?.components.Remove(comp); }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Invoke(mb, "OnDisable"); }
                StopCoroutines(mb, _ => true);
                if (mb.awoken) Invoke(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
        }

        internal static void QueueLoad(AsyncOperation op, bool first)
        {
            if (first) loads.Insert(0, op); else loads.Add(op);
        }

        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        // At the end of a frame a requested load reaches 0.9 and, once activation is allowed, replaces the scene.
        // A load held back blocks those requested after it, as in Unity.
        static void ProcessLoads()
        {
            while (loads.Count > 0)
            {
                AsyncOperation op = loads[0];
                op.m_Progress = Math.Max(op.m_Progress, 0.9f);
                if (!op.allowSceneActivation) break;
                loads.RemoveAt(0);
                LoadScene(op.scene);
                op.m_Progress = 1f;
                op.m_Done = true;
            }
        }
    }
}
