// Stand-in for the Unity player's frame loop: lifecycle messages, coroutines, end-of-frame destroys and scene switches.
// The host (Player or tests) drives it with RunFrame; nothing runs on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> SceneBuilder;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// A new temp folder for each process, so saved files last only for the run; Unity's
        /// persistent path is one fixed folder per game that keeps them between runs.
        /// </summary>
        public static string PersistentPath = Path.Combine(Path.GetTempPath(), "engine-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;

        internal static bool buildingAsset;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static string pendingLevel;
        static bool pendingAdditive;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        public static IEnumerable<GameObject> Roots => scene.Where(g => !g.destroyed && g.transform.parent == null).ToList();

        /// <summary>
        /// Unlike Unity's loop, nothing here runs FixedUpdate, physics, OnGUI or rendering: a frame
        /// is Start calls, Update, resumed coroutines, LateUpdate, end-of-frame coroutines, due
        /// destroys, then any requested level load.
        /// </summary>
        public static void RunFrame(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            FlushStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabled && !mb.destroyed && mb.go.alive) Call(mb, "Update");
            FlushStarts();
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && Ready(c)) Step(c);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabled && !mb.destroyed && mb.go.alive) Call(mb, "LateUpdate");
            foreach (Coroutine c in routines.Where(r => r.waitFor is WaitForEndOfFrame).ToArray())
                if (!c.done) { c.waitFor = null; Step(c); }
            var due = destroyQueue.Where(d => d.Value <= Time.timeAsDouble).ToList();
            destroyQueue.RemoveAll(d => d.Value <= Time.timeAsDouble);
            foreach (var d in due) DestroyNow(d.Key);
            if (pendingLevel != null) SwitchLevel();
        }

        public static void Reset()
        {
            // OnDestroy handlers may create objects (a singleton asked for again): those go too.
            while (scene.Any(g => !g.destroyed && g.transform.parent == null))
                foreach (GameObject g in scene.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            scene.Clear(); behaviours.Clear(); pendingStart.Clear(); routines.Clear(); destroyQueue.Clear();
            pendingLevel = null; pendingOps.Clear(); Exceptions.Clear(); QuitRequested = false;
            Time.Reset(); Input.Reset(); Random.Reset(); PlayerPrefs.Clear(); Resources.Clear(); Application.loadedLevelName = null;
        }

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (string a in new[] { "Assembly-CSharp", "Plugins" }) try { Assembly.Load(a); } catch { }
            // The game's and plugins' classes win over framework types of the same name.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft")))
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
                if (t != null) break;
            }
            if (t != null) types[name] = t;
            return t;
        }

        // ---- registry ----
        internal static void Register(GameObject g)
        {
            if (g.inScene) scene.Add(g);
        }
        internal static void SetInScene(GameObject root)
        {
            foreach (GameObject g in Subtree(root)) if (!g.inScene) { g.inScene = true; scene.Add(g); }
        }
        internal static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToList();
        internal static List<GameObject> Subtree(GameObject g)
        {
            var l = new List<GameObject> { g };
            for (int i = 0; i < l.Count; i++) foreach (Transform c in l[i].transform.children) l.Add(c.gameObject);
            return l;
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- lifecycle ----
        internal static void Propagate(GameObject root, bool nowAlive)
        {
            foreach (GameObject g in Subtree(root))
            {
                if (g.alive != nowAlive) continue;
                foreach (Component c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) { if (nowAlive) Activate(mb); else Deactivate(mb); }
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledState && !mb.destroyed && mb.go.alive)
            {
                mb.enabledState = true;
                Call(mb, "OnEnable");
                if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enabledState) { mb.enabledState = false; Call(mb, "OnDisable"); }
            if (!mb.go.alive) StopRoutines(mb, c => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.go.alive)
            { if (b.enabled) Activate(mb); else Deactivate(mb); }
        }

        static void FlushStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.go.alive) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) StartRoutine(mb, e, null);
                }
            }
        }

        // ---- reflection calls ----
        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                     .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
            return methods[key] = m;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        internal static object CallMethod(object target, string name, object value, out bool found)
        {
            Type t = target.GetType();
            MethodInfo m1 = FindMethod(t, name, 1), m0 = FindMethod(t, name, 0);
            MethodInfo m = value != null ? m1 ?? m0 : m0 ?? m1;
            found = m != null;
            if (m == null) return null;
            if (m.GetParameters().Length == 0) return Invoke(target, m, null);
            Type pt = m.GetParameters()[0].ParameterType;
            return Invoke(target, m, new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
        }

        internal static bool Message(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { CallMethod(mb, name, value, out bool f); any |= f; }
            return any;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.alive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.owner == (object)owner && match(c)) { c.done = true; routines.Remove(c); }
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitFor is WaitForEndOfFrame || Time.frameCount < c.resumeFrame || Time.timeAsDouble < c.resumeTime) return false;
            switch (c.waitFor)
            {
                case Coroutine s: return s.done;
                // A yielded WWW is forced to finish and resumes on the next frame; Unity's waits
                // until the download ends.
                case WWW w: w.Complete(); return true;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            bool moved;
            try { moved = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); moved = false; }
            if (!moved || c.done)
            {
                c.done = true;
                routines.Remove(c);
                foreach (Coroutine w in routines.Where(r => r.waitFor == c).ToArray()) { w.waitFor = null; Step(w); }
                return;
            }
            object y = c.routine.Current;
            c.waitFor = null; c.resumeTime = 0; c.resumeFrame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w: c.resumeTime = Time.timeAsDouble + w.seconds; break;
                case IEnumerator e: c.waitFor = Begin(c.owner, e, null); break;
                case Coroutine s: c.waitFor = s; break;
                case WaitForEndOfFrame _: case WWW _: case AsyncOperation _: c.waitFor = y; break;
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, double at)
        {
            if (!destroyQueue.Any(d => d.Key == (object)obj)) destroyQueue.Add(new KeyValuePair<Object, double>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g) DestroyObject(g);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.DoDestroy();
        }

        static void DestroyObject(GameObject root)
        {
            List<GameObject> all = Subtree(root);
            foreach (GameObject g in all)
                foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Deactivate(mb);
            foreach (GameObject g in all)
                foreach (Component c in g.comps.ToArray()) DestroyComponent(c, false);
            foreach (GameObject g in all) g.destroyed = true;
            scene.RemoveAll(g => g.destroyed);
            root.transform.DetachOnDestroy();
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (alone) Deactivate(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                StopRoutines(mb, r => true);
                behaviours.RemoveAll(b => ReferenceEquals(b, mb));
            }
            c.destroyed = true;
            if (alone) c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
        }

        // ---- scenes ----
        internal static void RequestLevel(string name, bool additive, AsyncOperation op)
        {
            pendingLevel = name; pendingAdditive = additive;
            if (op != null) pendingOps.Add(op);
        }

        static void SwitchLevel()
        {
            string name = pendingLevel; bool additive = pendingAdditive;
            pendingLevel = null;
            if (!additive)
            {
                foreach (GameObject g in Roots) if (!g.keepOnLoad) DestroyNow(g);
                Application.loadedLevelName = name;
            }
            SceneBuilder?.Invoke(name);
            // Async loads are done as soon as the switch runs; Unity's load in the background
            // across several frames.
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }
    }
}
