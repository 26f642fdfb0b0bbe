// Stand-in for Unity's player loop (UnityEngine): the host that runs frames, the life cycle, coroutines and the command loop. Plain: 60 fixed frames a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>
        /// Every frame moves time by this fixed step, unlike Unity, whose frames last however long
        /// they take.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// Called every frame after Update and the coroutines (LeanTween ticks here).
        public static event Action OnFrame;
        /// Called by Reset(): other stand-ins clear their static state here.
        public static event Action OnReset;

        /// What the pointer is on: Physics.Raycast from any ray hits its collider.
        public static GameObject pointerObject;

        internal static readonly List<GameObject> objects = new List<GameObject>();        // every GameObject, in creation order
        internal static readonly List<Component> components = new List<Component>();      // every component, in creation order
        static readonly List<Component> pendingAwake = new List<Component>();
        internal static int deferDepth;     // > 0 while a scene builder or Instantiate runs: Awake/OnEnable wait
        internal static bool inFrame;
        static bool quitRequested, quitDone;

        internal static void OnCreated(GameObject go)
        {
            go.sceneField = SceneManager.activeScene;
            objects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            components.Add(c);
            if (deferDepth > 0) { c.pending = true; pendingAwake.Add(c); }
            else Refresh(c);
        }

        internal static void FlushAwake()
        {
            if (deferDepth > 0) return;
            while (pendingAwake.Count > 0)
            {
                var list = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (var c in list) c.pending = false;
                foreach (var c in list) Refresh(c);
            }
        }

        /// Awake once when first active (even if disabled), OnEnable/OnDisable when enabled-and-active changes; not for assets.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.pending || c.go == null || c.go.destroyed || c.go.IsAsset) return;
            if (!c.go.activeInHierarchy)
            {
                if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            bool en = !(c is Behaviour b) || b.enabledField;
            if (en && !c.enabledCalled) { c.enabledCalled = true; Send(c, "OnEnable"); }
            else if (!en && c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var go in Tree(root))
                foreach (var c in go.components.ToArray()) Refresh(c);
        }

        /// The object and its descendants, depth first, parents before children.
        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && !go.IsAsset) yield return go;
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            Send(so, "Awake");
            Send(so, "OnEnable");
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// A message method by name (private and inherited ones too); with argCount 1, a parameterless one also answers.
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition) { m = mi; break; }
            if (m == null && argCount == 1) m = FindMethod(type, name, 0);
            return methodCache[key] = m;
        }

        /// Calls a message; exceptions are logged (as Unity does) and the frame goes on.
        internal static object Send(Object target, string message, object arg = null)
        {
            var m = FindMethod(target.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static readonly List<Object> destroyQueue = new List<Object>();

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>(Tree(go));
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray()) Kill(c);
                foreach (var g in tree) { g.destroyed = true; if (pointerObject == g) pointerObject = null; }
                go.transform.Detach();
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                // Destroying a Transform destroys its whole object here; Unity refuses and logs an
                // error instead.
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                Kill(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// Runs the routine at once up to its first yield; then it resumes in the frames' coroutine phase.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)owner) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            // The yielded value is never read: a routine that yields WaitForSeconds, another
            // routine or anything else resumes on the next frame, while Unity waits as the value
            // asks.
            co.frame = Time.frameCount;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && Object.Alive(co.owner) && co.owner.go.activeInHierarchy && co.frame < Time.frameCount) Step(co);
        }

        /// One frame: input, Start, physics, Update, coroutines, OnFrame hooks, destroys, then a pending scene load.
        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                Input.NextFrame();

                // Of the per-frame messages only Start and Update are sent here; Unity also calls
                // FixedUpdate, LateUpdate and OnGUI, which never run in this stub.
                var list = components.ToArray();
                foreach (var c in list)
                    if (c is MonoBehaviour mb && !mb.started && Live(mb))
                    {
                        mb.started = true;
                        // Unity runs a Start that returns IEnumerator as a coroutine; here the
                        // returned routine is dropped, so none of its body runs.
                        Send(mb, "Start");
                    }
                Physics.Step();
                foreach (var c in list)
                    if (c is MonoBehaviour mb && mb.started && Live(mb)) Send(mb, "Update");
                RunCoroutines();
                if (OnFrame != null)
                    foreach (Action a in OnFrame.GetInvocationList()) Call(a);

                while (destroyQueue.Count > 0)
                {
                    var dead = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (var o in dead) DestroyNow(o);
                }
            }
            finally { inFrame = false; }
            SceneManager.LoadPending();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabledCalled && mb.go.activeInHierarchy;

        /// Runs S seconds of frames (at least one).
        public static void Wait(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !quitRequested; i++) Frame();
        }

        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<(string path, Object asset)> resources = new List<(string, Object)>();

        /// Build index = registration order.
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void RegisterResource(string path, Object asset) => resources.Add((path, asset));

        /// A root GameObject that is an asset: in no scene, not found, not destroyed by loads, no messages.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.assetRoot = true;
            go.sceneField = default;
            return go;
        }

        /// Active scene object by name, or by path "Parent/Child" (a suffix of its path from the root).
        public static GameObject FindActive(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath)) return null;
            var parts = nameOrPath.Trim('/').Split('/');
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                var t = go.transform; int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parentField; i--; }
                if (i < 0) return go;
            }
            return null;
        }

        /// Forgets every object, scene, resource, timer, input and cached pref (no messages), for a fresh start.
        public static void Reset()
        {
            foreach (var go in objects) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; }
            objects.Clear(); components.Clear(); pendingAwake.Clear(); deferDepth = 0; inFrame = false;
            destroyQueue.Clear(); coroutines.Clear();
            scenes.Clear(); resources.Clear();
            pointerObject = null; quitRequested = false; quitDone = false;
            PlayerPrefs.ResetCache(); Screen.ResetState(); Time.ResetClock(); Input.ResetState(); Physics.ResetState();
            SceneManager.ResetState(); Application.ResetState(); QualitySettings.ResetState();
            OnReset?.Invoke();
        }

        internal static void RequestQuit() => quitRequested = true;
        public static bool QuitRequested => quitRequested;

        static void DoQuit()
        {
            if (quitDone) return;
            quitDone = true;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && !c.go.IsAsset) Send(c, "OnApplicationQuit");
            // Quitting ends with OnDisable here; Unity then also destroys the scene's objects and
            // sends OnDestroy, which this stub never sends on quit.
            foreach (var c in components.ToArray())
                if (c.enabledCalled && !c.destroyed) { c.enabledCalled = false; Send(c, "OnDisable"); }
        }

        /// Reads commands until `quit`, the end of input or Application.Quit(); then OnApplicationQuit and OnDisable.
        public static void Run(TextReader input)
        {
            quitRequested = false;
            string line;
            while (!quitRequested && (line = input.ReadLine()) != null) Execute(line);
            DoQuit();
        }

        /// One command line; each command runs at least one frame.
        public static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "key":   // down on the first frame, up on the next
                    if (!ParseKey(arg, out var k)) { Frame(); break; }
                    Input.Press(k); Frame(); Input.Release(k); Frame();
                    break;
                case "hold":  // hold K S, or several keys at once: hold K1+K2 S
                {
                    int s = arg.LastIndexOf(' ');
                    var keys = new List<KeyCode>();
                    float secs = 0f;
                    bool ok = s > 0 && float.TryParse(arg.Substring(s + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out secs);
                    if (ok) foreach (var name in arg.Substring(0, s).Split('+')) { if (ParseKey(name.Trim(), out var hk)) keys.Add(hk); else ok = false; }
                    if (!ok) { Console.WriteLine($"[host] bad command {line}"); Frame(); break; }
                    foreach (var hk in keys) Input.Press(hk);
                    Wait(secs);
                    foreach (var hk in keys) Input.Release(hk);
                    Frame();
                    break;
                }
                case "drag":  // drag DX DY S: mouse button 0 held while the mouse moves DX, DY pixels over S seconds
                {
                    var a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    float dx = 0f, dy = 0f, secs = 0f;
                    if (a.Length != 3 || !float.TryParse(a[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)
                        || !float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out secs)) { Console.WriteLine($"[host] bad command {line}"); Frame(); break; }
                    int frames = Math.Max(1, (int)Math.Round(secs / FrameTime));
                    Input.Press(KeyCode.Mouse0); Frame();
                    for (int i = 0; i < frames; i++) { Input.mousePosition += new Vector3(dx / frames, dy / frames, 0f); Frame(); }
                    Input.Release(KeyCode.Mouse0); Frame();
                    break;
                }
                case "click":
                case "hover":
                case "leave":
                {
                    var go = FindActive(arg);
                    if (go == null) { Console.WriteLine($"[host] no active object {arg}"); Frame(); break; }
                    if (go.GetComponent<Collider>() != null && Camera.main != null) Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
                    if (cmd == "click")
                    {
                        if (InFrame(() => Click(go))) Frame();
                        else { pointerObject = go; Input.Press(KeyCode.Mouse0); Frame(); Input.Release(KeyCode.Mouse0); Frame(); }
                    }
                    else if (cmd == "hover") { InFrame(() => Hover(go)); pointerObject = go; Frame(); }
                    else { InFrame(() => Leave(go)); if (pointerObject == go) pointerObject = null; Frame(); }
                    break;
                }
                case "set":
                {
                    int s = arg.LastIndexOf(' ');
                    string name = s < 0 ? arg : arg.Substring(0, s).Trim();
                    var go = s < 0 ? null : FindActive(name);
                    if (go == null) { Console.WriteLine($"[host] no active object {name}"); Frame(); break; }
                    InFrame(() => { SetValue(go, arg.Substring(s + 1)); return true; });
                    Frame();
                    break;
                }
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var w)) Console.WriteLine($"[host] bad command {line}");
                    Wait(w);
                    break;
                case "screen":
                    Frame();
                    PrintScreen();
                    break;
                case "quit":
                    Frame();
                    quitRequested = true;
                    DoQuit();
                    break;
                default:
                    Console.WriteLine($"[host] unknown command {line}");
                    Frame();
                    break;
            }
        }

        // UI events come from the event system during a frame: a scene load they ask for waits for the frame's end.
        static bool InFrame(Func<bool> action)
        {
            bool was = inFrame;
            inFrame = true;
            try { return action(); }
            catch (Exception e) { Debug.LogException(e); return true; }
            finally { inFrame = was; }
        }

        static bool ParseKey(string name, out KeyCode k)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) { k = KeyCode.Alpha0 + (name[0] - '0'); return true; }
            if (Enum.TryParse(name, true, out k) && !int.TryParse(name, out _)) return true;
            Console.WriteLine($"[host] unknown key {name}");
            return false;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;
    }
}
