// Stand-in for the Unity player loop (Unity engine): the control class the player and the tests
// use, the life cycle messages, coroutines, Invoke, scene loading (with the filling of empty
// serialized fields), Instantiate as a copy, and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>Runs the game's behaviours the way the engine does, on a simulated clock.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this many simulated seconds, so time advances in fixed steps
        /// and deltaTime is this value times timeScale. In Unity, the length of a frame follows the
        /// real rendering time instead.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static bool loading;
        static double clock;

        internal static float time, deltaTime, realTime, timeScale = 1f;
        internal static int frame;
        internal static string activeScene = "";

        /// <summary>Exceptions thrown by the game's messages, coroutines and handlers (also printed).</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        // ---- control -------------------------------------------------------------------------

        /// <summary>Registers a scene; build creates its root objects.</summary>
        public static void DefineScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        /// <summary>Loads the first scene.</summary>
        public static void Start(string firstScene) { LoadNow(firstScene, true); }

        /// <summary>Runs one frame of FrameTime simulated seconds.</summary>
        public static void Step()
        {
            frame++;
            deltaTime = FrameTime * timeScale;
            clock += deltaTime;
            time = (float)clock;
            // Real time is simulated here too: it grows by exactly FrameTime on each Step and
            // ignores timeScale. Unity's real time follows the wall clock.
            realTime += FrameTime;
            Input.NextFrame();

            for (int pass = 0; pass < 10; pass++)
            {
                var starting = Behaviours().Where(b => b.onEnabled && !b.started).ToList();
                if (starting.Count == 0) break;
                foreach (var b in starting)
                {
                    if (b.started || !b.onEnabled) continue;
                    b.started = true;
                    Message(b, "Start");
                }
            }

            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || time < inv.due - 1e-4f) continue;
                if (Object.IsNull(inv.owner)) { invokes.Remove(inv); continue; }
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                Message(inv.owner, inv.method);
            }

            foreach (var b in Behaviours().ToList())
                if (b.onEnabled && b.started) Message(b, "Update");

            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.endOfFrame || co.frame == frame) continue;
                if (co.wait != null && !co.wait()) continue;
                Advance(co);
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.endOfFrame) continue;
                co.endOfFrame = false;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();

            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        /// <summary>Runs frames for that much simulated time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Destroys every object and clears the loaded scenes, Invokes, coroutines, clock and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToList()) DestroyNow(g);
            roots.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            loading = false;
            activeScene = "";
            time = deltaTime = realTime = 0;
            clock = 0;
            timeScale = 1;
            frame = 0;
            Errors.Clear();
            QuitRequested = false;
            PlayerPrefs.Clear();
            SceneManager.ClearHandlers();
            Input.Clear();
            Random.Reset();
        }

        /// <summary>The active objects (path), with their texts and sprite names.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var g in AllObjects().Where(g => g.activeInHierarchy))
            {
                sb.Append(PathOf(g));
                foreach (var c in g.components)
                {
                    if (c is TMPro.TMP_Text t) sb.Append(" text=\"").Append(t.text).Append('"');
                    else if (c is tk2dTextMesh m) sb.Append(" text=\"").Append(m.text).Append('"');
                    else if (c is tk2dBaseSprite s && !string.IsNullOrEmpty(s.spriteName)) sb.Append(" sprite=").Append(s.spriteName);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>The first active object's component of type T, or null.</summary>
        public static T Find<T>() where T : class
        {
            foreach (var g in AllObjects())
                if (g.activeInHierarchy && g.GetComponent(typeof(T)) is T c) return c;
            return null;
        }

        /// <summary>Calls Type.Method (any visibility) on the scene's active object of that type (Type#n: the nth), with string args.</summary>
        public static bool Tap(string typeDotMethod, string[] args)
        {
            args = args ?? new string[0];
            int dot = typeDotMethod.LastIndexOf('.');
            string typeName = typeDotMethod.Substring(0, dot), methodName = typeDotMethod.Substring(dot + 1);
            // "Type#n": the nth active object of that type (rows copied from one template).
            int hash = typeName.IndexOf('#'), skip = hash > 0 ? int.Parse(typeName.Substring(hash + 1)) - 1 : 0;
            if (hash > 0) typeName = typeName.Substring(0, hash);
            foreach (var b in Behaviours())
            {
                // A touch does not reach an object whose collider is switched off.
                if (b.GetComponent<Collider>() is Collider off && !off.enabled) continue;
                for (var t = b.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t.Name != typeName && t.FullName != typeName) continue;
                    if (skip-- > 0) break;
                    var m = FindMethod(b.GetType(), methodName, args.Length, true);
                    if (m == null) return false;
                    var ps = m.GetParameters();
                    var values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                        values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType, b) : Missing(ps[i]);
                    Invoke(b, m, values);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Presses the tk2d button or toggle on the active object at that name or path.</summary>
        public static bool Press(string nameOrPath)
        {
            var g = FindObject(nameOrPath);
            if (g == null) return false;
            var collider = g.GetComponent<Collider>();
            if (collider != null && !collider.enabled) return false;
            var button = g.GetComponent<tk2dButton>();
            if (button != null && button.enabled) { button.Press(); return true; }
            var toggle = g.GetComponent<tk2dUIToggleButton>();
            if (toggle != null && toggle.enabled) { toggle.Press(); return true; }
            return false;
        }

        /// <summary>Feeds Input a swipe (up, down, left, right) over the next frames.</summary>
        public static void Swipe(string direction) { Input.Swipe(direction); }

        // ---- objects -------------------------------------------------------------------------

        internal static void Register(GameObject g)
        {
            if (g.asset) return;
            g.sceneName = activeScene;
            roots.Add(g);
        }

        internal static void Root(GameObject g) { if (!g.asset && !roots.Contains(g)) roots.Add(g); }
        internal static void Unroot(GameObject g) { roots.Remove(g); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToList()) Walk(r, list);
            return list;
        }

        static void Walk(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            foreach (var c in g.transform.children.ToList()) Walk(c.gameObject, list);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g = null)
        {
            var objs = g == null ? AllObjects() : SubTree(g);
            return objs.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.destroyed);
        }

        static List<GameObject> SubTree(GameObject g)
        {
            var list = new List<GameObject>();
            Walk(g, list);
            return list;
        }

        static string PathOf(GameObject g)
        {
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        }

        internal static GameObject FindObject(string name)
        {
            var active = AllObjects().Where(g => g.activeInHierarchy);
            return name.Contains("/") ? active.FirstOrDefault(g => PathOf(g) == name.TrimStart('/') || PathOf(g).EndsWith("/" + name.TrimStart('/')))
                                      : active.FirstOrDefault(g => g.name == name);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.active == value) return;
            bool was = g.activeInHierarchy;
            g.active = value;
            ActiveChanged(g, was);
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (loading || wasActive == now) return;
            if (now) Activate(g);
            else
            {
                foreach (var o in SubTree(g))
                {
                    foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                    {
                        StopCoroutines(b);
                        if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                    }
                }
            }
        }

        /// <summary>Awake and OnEnable for every behaviour of the active part of the tree.</summary>
        static void Activate(GameObject g)
        {
            foreach (var o in SubTree(g))
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                    Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.isEnabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Message(b, "OnEnable"); }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (loading || !b.awoken || !b.go.activeInHierarchy || !(b is MonoBehaviour mb)) return;
            if (value) Wake(mb);
            else if (b.onEnabled) { b.onEnabled = false; Message(mb, "OnDisable"); }
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            var c = AddRaw(g, type);
            if (loading || !(c is MonoBehaviour)) return c;
            // A component added at run time also has its unassigned object references filled with
            // found or placeholder objects (see Pick) before Awake runs. Unity leaves such
            // references null.
            Fill(c, 0);
            Wake((MonoBehaviour)c);
            return c;
        }

        static Component AddRaw(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            g.Attach(c);
            return c;
        }

        internal static void KeepOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void DestroyLater(Object o)
        {
            if (!Object.IsNull(o) && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                var tree = SubTree(g);
                var all = tree.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
                foreach (var b in all) if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                foreach (var b in all) if (b.awoken) Message(b, "OnDestroy");
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour b) Forget(b); }
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
                    if (b.awoken) Message(b, "OnDestroy");
                    Forget(b);
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Forget(MonoBehaviour b)
        {
            StopCoroutines(b);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        // ---- messages ------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name, int args, bool any = false)
        {
            var key = (type, name, any ? -1 - args : args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition &&
                    (any ? x.GetParameters().Length >= args && x.GetParameters().Skip(args).All(p => p.IsOptional || Missing(p) != DBNull.Value)
                         : x.GetParameters().Length == args));
            return methods[key] = m;
        }

        /// <summary>Calls a message by name if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
        internal static void Message(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            var m = hasArg ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            var result = Invoke(b, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            if (result is IEnumerator e) StartCoroutine(b, e);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Report(m.DeclaringType.Name + "." + m.Name, ex.InnerException); }
            catch (ArgumentException ex) { Report(m.DeclaringType.Name + "." + m.Name, ex); }
            return null;
        }

        internal static void Report(string where, Exception ex)
        {
            var text = ex.GetType().Name + " in " + where + ": " + ex.Message;
            Errors.Add(text);
            Console.WriteLine("Exception: " + text + Environment.NewLine + ex.StackTrace);
        }

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue)
        {
            if (!g.activeInHierarchy) return;
            bool found = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                var m = hasValue ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0);
                if (m == null) continue;
                found = true;
                Message(b, name, value, hasValue);
            }
            if (!found) Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
        }

        /// <summary>An argument a tap leaves out: its default, no callback, or an empty params list.</summary>
        static object Missing(ParameterInfo p)
        {
            if (p.IsOptional) return p.DefaultValue;
            if (typeof(Delegate).IsAssignableFrom(p.ParameterType)) return null;
            if (p.IsDefined(typeof(ParamArrayAttribute))) return Array.CreateInstance(p.ParameterType.GetElementType(), 0);
            return DBNull.Value;
        }

        static object Convert(string s, Type t, Component self)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (typeof(Component).IsAssignableFrom(t)) return self.GetComponent(t);
            if (t == typeof(GameObject)) return self.gameObject;
            return System.Convert.ChangeType(s, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
        }

        // ---- coroutines and Invoke ------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (Object.IsNull(co.owner)) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Report(co.owner.GetType().Name + " coroutine", ex); more = false; }
            if (!more) { co.done = true; return; }
            co.frame = frame;
            co.wait = null;
            switch (co.routine.Current)
            {
                case WaitForSeconds w:
                    float until = time + w.seconds;
                    co.wait = () => time >= until - 1e-4f;
                    break;
                case WaitForEndOfFrame _:
                    co.endOfFrame = true;
                    break;
                case CustomYieldInstruction c:
                    co.wait = () => !c.keepWaiting;
                    break;
                case Coroutine other:
                    co.wait = () => other.done;
                    break;
                case AsyncOperation op:
                    co.wait = () => op.isDone;
                    break;
                case IEnumerator nested:
                    var child = new Coroutine { owner = co.owner, routine = nested };
                    coroutines.Add(child);
                    Advance(child);
                    co.wait = () => child.done;
                    break;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner) && co.routine == routine) co.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // ---- scenes --------------------------------------------------------------------------

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not defined."); return; }
            pendingScene = name;
        }

        internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

        static void LoadNow(string name, bool first = false)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene not defined: " + name);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            foreach (var g in roots.ToList()) if (!g.keepOnLoad) DestroyNow(g);
            activeScene = name;
            var before = new HashSet<GameObject>(roots);
            loading = true;
            try
            {
                build();
                var created = roots.Where(r => !before.Contains(r)).ToList();
                foreach (var c in created.SelectMany(SubTree).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Fill(c, 0);
            }
            finally { loading = false; }
            foreach (var r in roots.Where(r => !before.Contains(r)).ToList()) if (r.activeInHierarchy) Activate(r);
            SceneManager.RaiseLoaded(new Scene(name));
            if (!first) foreach (var b in Behaviours().ToList()) Message(b, "OnLevelWasLoaded", SceneIndex(name), true);
        }

        // ---- filling empty serialized fields ----------------------------------------------------

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All)) if (Serialized(f)) yield return f;
        }

        /// <summary>Gives empty serialized fields a value, as loading a scene does (only the game's own fields).</summary>
        static void Fill(Component c, int depth)
        {
            var stubs = typeof(Engine).Assembly;
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == stubs) continue;
                var ft = f.FieldType;
                var v = f.GetValue(c);
                if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                else if (ft.IsArray) { if (v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(c, Activator.CreateInstance(ft)); }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (!Object.IsNull(v as Object)) continue;
                    // An unassigned object reference gets a value here. For a component type, the
                    // first match on another root of the active scene or on a kept root is used.
                    // If there is none, a new child placeholder object named after the field is
                    // created, carrying a new component, down to depth 3. Other Object types get a
                    // new instance. Unity leaves such references null.
                    var value = Pick(c, ft, f.Name, depth);
                    if (value != null) f.SetValue(c, value);
                }
                else if (v == null && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Namespace?.StartsWith("System") != true
                         && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        static Object Pick(Component owner, Type ft, string name, int depth)
        {
            if (ft == typeof(GameObject)) return depth < 3 ? Placeholder(owner, name).gameObject : null;
            if (ft == typeof(Transform)) return depth < 3 ? Placeholder(owner, name) : null;
            if (typeof(Component).IsAssignableFrom(ft))
            {
                var scene = ft.Assembly == typeof(Engine).Assembly ? Enumerable.Empty<GameObject>() : roots.Where(r => r != owner.go && r.sceneName == activeScene).Concat(roots.Where(r => r != owner.go && r.keepOnLoad));
                foreach (var r in scene) { var found = r.GetComponent(ft); if (found != null) return found; }
                var own = owner.GetType();
                if (ft.IsAbstract || depth >= 3 || ft.IsAssignableFrom(own) || own.IsAssignableFrom(ft)) return null;
                var holder = Placeholder(owner, name).gameObject;
                var c = AddRaw(holder, ft);
                if (c is MonoBehaviour) Fill(c, depth + 1);
                if (!loading) Activate(holder);
                return c;
            }
            if (ft.IsAbstract) return null;
            try { var o = (Object)Activator.CreateInstance(ft, true); o.name = name; return o; }
            catch (MissingMethodException) { return null; }
        }

        static Transform Placeholder(Component owner, string name)
        {
            bool was = loading;
            loading = true;
            var g = new GameObject(name);
            g.transform.SetParent(owner.transform, false);
            loading = was;
            return g.transform;
        }

        // ---- Instantiate ---------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CopyAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool was = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            finally { loading = was; }
            if (!loading && copy.activeInHierarchy) Activate(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            g.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = AddRaw(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out var mapped) ? mapped : v;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
