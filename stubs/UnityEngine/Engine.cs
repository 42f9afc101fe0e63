// Stand-in for the Unity player loop. Not a Unity API: the host (example/, tests/) registers the build list,
// loads scenes, sets input and runs frames through this class. A fixed frame time keeps runs repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Dictionary<MethodInfo, Func<object, object, object>> invokers = new Dictionary<MethodInfo, Func<object, object, object>>();
        static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static readonly Dictionary<Type, List<Type>> assignable = new Dictionary<Type, List<Type>>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int suspend, pendingScene = -1;
        static bool inFrame;
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by scripts; like Unity, the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>Bumped whenever an object or component comes, goes, or is switched on or off; queries cache by it.</summary>
        internal static int StateVersion;
        static readonly Dictionary<Type, (int version, List<Object> found)> found = new Dictionary<Type, (int, List<Object>)>();
        public static int ActiveScene { get; private set; } = -1;
        public static IReadOnlyList<string> BuildList => scenes.Select(s => s.name).ToList();

        // ---- host side ----
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Reset()
        {
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null).ToList()) Quietly(() => DestroyNow(go));
            Objects.Clear(); byType.Clear(); assignable.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            scenes.Clear(); Errors.Clear();
            suspend = 0; pendingScene = -1; ActiveScene = -1; inFrame = false; fixedAccumulator = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); Resources.Reset(); Random.InitState(1); PlayerPrefs.Reset(); Physics.Reset(); QualitySettings.Reset(); RenderSettings.Reset();
        }

        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            LoadScene(index);
        }
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return; }
            pendingScene = index;
            if (!inFrame) PerformSceneLoad();
        }

        /// <summary>Runs one frame: a scene load asked for in the last frame, Start, FixedUpdate and physics, Update
        /// (then the host's UI events, as an event system's), Invoke and coroutines, LateUpdate, end of frame.</summary>
        public static void Frame(Action uiEvents = null)
        {
            if (pendingScene >= 0) PerformSceneLoad();
            inFrame = true;
            Time.Advance(FrameTime);
            Input.BeginFrame(Time.frameCount);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (Runnable(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in behaviours.ToList()) if (Runnable(mb) && mb.started) Call(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(c => c.Waiting is WaitForFixedUpdate);
                Time.inFixedStep = false;
            }
            foreach (MonoBehaviour mb in behaviours.ToList()) if (Runnable(mb) && mb.started) Call(mb, "Update");
            if (uiEvents != null) Quietly(uiEvents);
            foreach (AI.NavMeshAgent agent in All<AI.NavMeshAgent>().Where(a => a.isActiveAndEnabled).ToList()) agent.Step(Time.deltaTime);
            RunInvokes();
            Resume(c => c.Waiting == null || (c.Waiting is WaitForSeconds w && Time.time >= c.ResumeAt)
                || (c.Waiting is WaitForSecondsRealtime && Time.unscaledTime >= c.ResumeAt)
                || (c.Waiting is Coroutine other && other.Done) || !(c.Waiting is YieldInstruction));
            foreach (MonoBehaviour mb in behaviours.ToList()) if (Runnable(mb) && mb.started) Call(mb, "LateUpdate");
            Resume(c => c.Waiting is WaitForEndOfFrame);
            // Destroy requests run only here, after LateUpdate and end-of-frame coroutines, so
            // those coroutines still see the objects alive; Unity carries them out before
            // rendering, ahead of WaitForEndOfFrame.
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            inFrame = false;
        }
        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void Wait(float seconds) => Frames(Mathf.CeilToInt(seconds / (FrameTime * Mathf.Max(Time.timeScale, 1e-4f)) - 1e-3f));

        // ---- scenes ----
        static void PerformSceneLoad()
        {
            int index = pendingScene; pendingScene = -1;
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            ActiveScene = index;
            suspend++;
            try { scenes[index].build(); } finally { suspend--; }
            foreach (MonoBehaviour mb in behaviours.ToList()) Sync(mb);
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go) { Objects.Add(go); StateVersion++; }

        internal static void ComponentAdded(Component c)
        {
            StateVersion++;
            if (!byType.TryGetValue(c.GetType(), out List<Component> list)) { byType[c.GetType()] = list = new List<Component>(); assignable.Clear(); }
            list.Add(c);
            if (c is MonoBehaviour mb) { behaviours.Add(mb); Sync(mb); }
        }

        static bool Runnable(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled_ && mb.gameObject_.activeInHierarchy;

        internal static void Sync(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed || mb.gameObject_ == null) return;
            bool active = mb.gameObject_.activeInHierarchy;
            if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            bool want = !mb.destroyed && mb.gameObject_.activeInHierarchy && mb.enabled_;
            if (want && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
                if (!mb.gameObject_.activeInHierarchy) StopCoroutines(mb, c => true);
            }
        }

        internal static void SyncHierarchy(GameObject go)
        {
            if (suspend > 0 || go == null) return;
            foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Sync(mb);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (found != null) break;
            }
            return methods[(type, name, withArg)] = found;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
            if (m == null) return false;
            if (!invokers.TryGetValue(m, out Func<object, object, object> invoke)) invokers[m] = invoke = Invoker(m);
            object result = Quietly(() => invoke(mb, arg));
            if (result is IEnumerator routine && !mb.destroyed) StartCoroutine(mb, routine);
            return true;
        }

        static Func<object, object, object> Invoker(MethodInfo m)
        {
            var target = System.Linq.Expressions.Expression.Parameter(typeof(object));
            var arg = System.Linq.Expressions.Expression.Parameter(typeof(object));
            var call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Convert(target, m.DeclaringType), m,
                m.GetParameters().Select(p => System.Linq.Expressions.Expression.Convert(arg, p.ParameterType)));
            System.Linq.Expressions.Expression body = m.ReturnType == typeof(void)
                ? System.Linq.Expressions.Expression.Block(call, System.Linq.Expressions.Expression.Constant(null))
                : System.Linq.Expressions.Expression.Convert(call, typeof(object));
            return System.Linq.Expressions.Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile();
        }

        internal static bool Send(GameObject go, string name, object arg, bool hasArg)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, arg, hasArg);
            return any;
        }

        static object Quietly(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(inner);
                Debug.LogException(inner);
                return null;
            }
        }
        static void Quietly(Action a) => Quietly(() => { a(); return null; });

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.Waiting = null;
            while (c.Stack.Count > 0)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved = false;
                Quietly(() => { moved = top.MoveNext(); });
                if (!moved) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                c.ResumeAt = y is WaitForSeconds w ? Time.time + w.seconds : y is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0f;
                c.LastFrame = Time.frameCount;
                return;
            }
            c.Done = true;
            coroutines.Remove(c);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done) continue;
                if (c.Owner.destroyed || !c.Owner.gameObject_.activeInHierarchy) { c.Done = true; coroutines.Remove(c); continue; }
                if (c.LastFrame == Time.frameCount && !(c.Waiting is WaitForEndOfFrame) && !(c.Waiting is WaitForFixedUpdate)) continue;
                if (ready(c)) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) { c.Done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Time.time + delay));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time + 1e-5f) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                Call(inv.mb, inv.method);
            }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Teardown(mb);
                foreach (GameObject g in go.SelfAndDescendants(true).ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    foreach (Component c in g.components) Unindex(c);
                    Objects.Remove(g);
                    StateVersion++;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform does nothing here and logs nothing; Unity logs an error
                // and keeps the component.
                if (c is Transform) return;
                if (c is MonoBehaviour mb) Teardown(mb);
                c.destroyed = true;
                c.gameObject_.components.Remove(c);
                Unindex(c);
            }
            else obj.destroyed = true;
        }

        static void Teardown(MonoBehaviour mb)
        {
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            if (mb.awoken) Call(mb, "OnDestroy");
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
            mb.destroyed = true;
            behaviours.Remove(mb);
        }

        static void Unindex(Component c)
        {
            StateVersion++;
            if (byType.TryGetValue(c.GetType(), out List<Component> list)) list.Remove(c);
        }

        // ---- queries ----
        /// <summary>Every live component of type T (active or not), in creation order.</summary>
        internal static IEnumerable<T> All<T>() where T : Component => All(typeof(T), false).Cast<T>();
        static IEnumerable<Component> All(Type type, bool inCreationOrder)
        {
            if (!assignable.TryGetValue(type, out List<Type> types)) assignable[type] = types = byType.Keys.Where(type.IsAssignableFrom).ToList();
            if (types.Count == 1) return byType[types[0]];
            IEnumerable<Component> all = types.SelectMany(t => byType[t]);
            return inCreationOrder ? all.OrderBy(c => c.GetInstanceID()) : all;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (found.TryGetValue(type, out var hit) && hit.version == StateVersion) return hit.found;
            List<Object> list = type == typeof(GameObject) ? Objects.Where(g => g.activeInHierarchy).Cast<Object>().ToList()
                : All(type, true).Where(c => !c.destroyed && c.gameObject_.activeInHierarchy).Cast<Object>().ToList();
            found[type] = (StateVersion, list);
            return list;
        }

        internal static GameObject Primitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Capsule and Cylinder get one-unit bounds here; Unity's meshes for both are two units
            // tall.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString(), bounds = new Bounds(Vector3.zero, type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : type == PrimitiveType.Quad ? new Vector3(1, 1, 0) : Vector3.one) };
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Default-Material" };
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                // A Cylinder gets a MeshCollider here, while Unity's CreatePrimitive gives it a
                // CapsuleCollider.
                default: go.AddComponent<MeshCollider>(); break;
            }
            return go;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // This is only a shallow copy, so arrays and lists inside the asset stay shared
                // with the original; Unity's Instantiate copies an asset's serialized data into
                // new containers.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.objectName = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            suspend++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.objectName = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                clone.transform.SetParent(parent, false);
                if (parent == null) { clone.transform.position = source.transform.position; clone.transform.rotation = source.transform.rotation; }
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { suspend--; }
            SyncHierarchy(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelf_ = source.activeSelf_;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == stubAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled_ = b.enabled_;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                    return copy;
            }
            Type type = v.GetType();
            // Past depth 7 the clone shares the original object; Unity's serializer copies nested
            // data down to a depth limit of 10.
            if (type.IsClass && type.IsSerializable && depth < 7 && !(v is Delegate) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || type.Assembly == stubAssembly))
                        f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            // A public field holding an instance of a class without [Serializable] ends up
            // pointing at the same object in original and clone; Unity's Instantiate does not copy
            // such fields, so the clone keeps its own initial value.
            return v;
        }
    }
}
