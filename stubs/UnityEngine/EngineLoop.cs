// Stand-in for the Unity engine's inside, not part of its API: objects and scenes, the life cycle, the frame loop, coroutines, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static partial class EngineLoop
    {
        private const double Epsilon = 1e-5;

        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        internal static SceneData s_ActiveScene = new SceneData("", true);
        internal static SceneData s_DontDestroyScene = new SceneData("DontDestroyOnLoad", true);
        internal static SceneData s_PrefabHome = new SceneData("", false);

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<AsyncOperation> s_AsyncLoads = new List<AsyncOperation>();
        private static string s_PendingLoad;
        private static int s_Suspend; // > 0: nothing wakes (a scene build, an Instantiate under way)

        // Implemented by the physics and navigation stand-ins in their own files.
        static partial void StepPhysics(float dt);
        static partial void StepNavigation(float dt);

        internal static SceneData SceneForNewObjects => s_ActiveScene;

        // ---- the frame ----

        internal static void RunFrame()
        {
            ProcessLoads();
            Time.Advance();
            Input.Latch();
            EngineHost.RaiseFrameStarted();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + Epsilon)
            {
                RunStarts(); // Unity's delayed start before FixedUpdate: physics messages come after Start
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    CallStarted(m => m.FixedUpdate);
                    StepPhysics(Time.fixedDeltaTime);
                }
                finally { Time.s_InFixedStep = false; }
            }
            StepNavigation(Time.deltaTime);
            RunStarts();
            CallStarted(m => m.Update);
            RunCoroutines();
            CallStarted(m => m.LateUpdate);
            ProcessDestroyQueue();
            AdvanceAsyncLoads();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(m => m.m_Destroyed);
        }

        private static void RunStarts()
        {
            if (s_PendingStart.Count == 0) return;
            foreach (MonoBehaviour m in s_PendingStart.OrderBy(m => m.m_InstanceID).ToArray())
            {
                if (m.m_Started || m.m_Destroyed || !m.m_Live || m.IsPendingDestroy) continue;
                m.m_Started = true;
                Call(m, m.m_Messages.Start);
            }
            s_PendingStart.RemoveAll(m => m.m_Started || m.m_Destroyed);
        }

        private static void CallStarted(Func<Messages, MethodInfo> pick)
        {
            foreach (MonoBehaviour m in s_Behaviours.ToArray())
            {
                MethodInfo method = pick(m.m_Messages);
                if (method != null && m.m_Started && m.m_Live && !m.m_Destroyed && !m.IsPendingDestroy) Call(m, method);
            }
        }

        // ---- messages ----

        internal sealed class Messages
        {
            internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        }

        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_SendTargets = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static Messages MessagesFor(Type type)
        {
            if (s_Messages.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = FindMessage(type, "Awake", false), OnEnable = FindMessage(type, "OnEnable", false),
                Start = FindMessage(type, "Start", false), Update = FindMessage(type, "Update", false),
                LateUpdate = FindMessage(type, "LateUpdate", false), FixedUpdate = FindMessage(type, "FixedUpdate", false),
                OnDisable = FindMessage(type, "OnDisable", false), OnDestroy = FindMessage(type, "OnDestroy", false)
            };
            return s_Messages[type] = m;
        }

        // Private or public, found up the class hierarchy, the most derived first; no parameter (or one, for SendMessage).
        private static MethodInfo FindMessage(Type type, string name, bool allowParameter)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo method in t.GetMethods(Declared))
                    if (method.Name == name && !method.IsGenericMethodDefinition &&
                        (method.GetParameters().Length == 0 || allowParameter && method.GetParameters().Length == 1))
                        return method;
            return null;
        }

        private static void Call(MonoBehaviour m, MethodInfo method, object[] args = null)
        {
            if (method == null) return;
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine here,
                // including Update, LateUpdate and FixedUpdate. Unity allows this for Start, but
                // for Update and its kin it logs a script error that they cannot be coroutines,
                // and it does not run them.
                object result = method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e, m); }
        }

        private static void CallEngine(Action hook)
        {
            try { hook(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            if (go.m_Destroyed || !go.m_Scene.m_IsLoaded || !go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.m_Destroyed) continue;
                Type type = m.GetType();
                if (!s_SendTargets.TryGetValue((type, methodName), out MethodInfo method))
                    s_SendTargets[(type, methodName)] = method = FindMessage(type, methodName, true);
                if (method == null) continue;
                received = true;
                Call(m, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- objects and the life cycle ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            RefreshComponent(go.m_Transform);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }

        // GameObjects of the loaded scenes (DontDestroyOnLoad included), in creation order.
        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive)
        {
            foreach (GameObject go in AllObjects())
                if (go.m_Scene.m_IsLoaded && (includeInactive || go.activeInHierarchy)) yield return go;
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (GameObject go in LiveObjects(includeInactive))
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static GameObject[] RootObjects() =>
            LiveObjects(true).Where(g => g.m_Transform.m_Parent is null).ToArray();

        internal static Component AddComponent(GameObject go, Type type, bool addRequired)
        {
            if (go.m_Destroyed)
            {
                Debug.LogError("AddComponent: the GameObject has been destroyed.");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : ReplaceTransform(go, type);
            if (addRequired)
                foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
                        if (required != null && !required.IsAbstract && go.GetComponent(required) == null)
                            AddComponent(go, required, true);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = go;
            if (c is MonoBehaviour m) m.m_Messages = MessagesFor(type);
            go.m_Components.Add(c);
            RefreshComponent(c);
            return c;
        }

        // AddComponent<RectTransform>() and new GameObject(name, typeof(RectTransform)): the subclass takes the Transform's place.
        private static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent is not null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.FindIndex(c => ReferenceEquals(c, old))] = t;
            foreach (Transform child in old.m_Children) child.m_Parent = t;
            t.m_Children.AddRange(old.m_Children);
            old.m_Children.Clear();
            go.m_Components[0] = t;
            go.m_Transform = t;
            if (old.m_Live)
            {
                old.m_Live = false;
                CallEngine(old.OnEngineDisable);
            }
            old.m_Destroyed = true;
            RefreshComponent(t);
            return t;
        }

        internal static void Refresh(GameObject go, bool recursive)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
            if (recursive)
                foreach (Transform child in go.m_Transform.m_Children.ToArray()) Refresh(child.m_GameObject, true);
        }

        private static bool InPlay(Component c) =>
            !c.m_Destroying && !c.m_GameObject.m_Destroying && c.m_GameObject.m_Scene.m_IsLoaded && c.m_GameObject.activeInHierarchy;

        private static bool ShouldLive(Component c) => InPlay(c) && (!(c is Behaviour b) || b.m_Enabled);

        // Brings a component in line with its object's state: Awake once, then OnEnable/OnDisable (and the engine hooks).
        internal static void RefreshComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (!InPlay(c))
            {
                if (c.m_Live) SetLive(c, false);
                if (c is MonoBehaviour mb && mb.m_Coroutines.Count > 0 && !c.m_GameObject.activeInHierarchy) mb.StopAllCoroutines();
                return;
            }
            if (s_Suspend > 0)
            {
                if (c.m_Live && !ShouldLive(c)) SetLive(c, false);
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour m)
                {
                    s_Behaviours.Add(m);
                    s_PendingStart.Add(m);
                    Call(m, m.m_Messages.Awake);
                    if (c.m_Destroyed) return;
                }
            }
            bool live = ShouldLive(c);
            if (live != c.m_Live) SetLive(c, live);
        }

        private static void SetLive(Component c, bool live)
        {
            c.m_Live = live;
            if (live)
            {
                CallEngine(c.OnEngineEnable);
                if (c.m_Live && c is MonoBehaviour m) Call(m, m.m_Messages.OnEnable);
            }
            else
            {
                CallEngine(c.OnEngineDisable);
                if (!c.m_Live && c is MonoBehaviour m) Call(m, m.m_Messages.OnDisable);
            }
        }

        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            foreach (Transform child in go.m_Transform.m_Children) MoveToScene(child.m_GameObject, scene);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go is null || go.m_Scene == s_PrefabHome) return;
            if (go.m_Transform.m_Parent is not null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            MoveToScene(go, s_DontDestroyScene);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (t <= 0f)
            {
                if (obj is GameObject go) MarkPending(go);
                else if (obj is Component c) c.m_PendingDestroy = true;
            }
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        private static void MarkPending(GameObject go)
        {
            go.m_PendingDestroy = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkPending(child.m_GameObject);
        }

        private static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_DestroyQueue.Count;)
                {
                    if (s_DestroyQueue[i].Value <= Time.s_Time + Epsilon)
                    {
                        due.Add(s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                    else i++;
                }
                if (due.Count == 0) return;
                foreach (Object obj in due) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, into);
        }

        // OnDisable for the whole hierarchy, then OnDestroy (for scripts that woke), then it is gone.
        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Destroying) return;
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree) g.m_Destroying = true;
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c.m_Live) SetLive(c, false);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour m)
                    {
                        m.StopAllCoroutines();
                        if (m.m_Awoken) Call(m, m.m_Messages.OnDestroy);
                    }
                    CallEngine(c.OnEngineDestroy);
                }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent is not null && !parent.m_GameObject.m_Destroying)
                parent.m_Children.RemoveAll(t => ReferenceEquals(t, go.m_Transform));
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroying) return;
            c.m_Destroying = true;
            if (c.m_Live) SetLive(c, false);
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                if (m.m_Awoken) Call(m, m.m_Messages.OnDestroy);
            }
            CallEngine(c.OnEngineDestroy);
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, c));
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source is null) return original.CloneObject();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            s_Suspend++;
            try
            {
                root = CloneTree(source, parent is null ? s_ActiveScene : parent.m_GameObject.m_Scene, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                Transform t = root.m_Transform, st = source.m_Transform;
                if (parent is not null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                }
                if (hasPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent is null || worldSpace)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            }
            finally { s_Suspend--; }
            Refresh(root, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, SceneData scene, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, scene);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            Transform st = source.m_Transform;
            if (st.GetType() != typeof(Transform)) ReplaceTransform(copy, st.GetType());
            Transform t = copy.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = AddComponent(copy, c.GetType(), false);
                if (cc is null) continue;
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, scene, map);
                childCopy.m_Transform.m_Parent = t;
                t.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity serialises: public or [SerializeField], not [NonSerialized], static, readonly or delegates;
        // for components those declared below Component.
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (s_SerializedFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
                        (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return s_SerializedFields[type] = list.ToArray();
        }

        private static void CopyFields(object source, object copy, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(copy, CopyValue(f.GetValue(source), map, depth));
        }

        // References into the copied hierarchy point at the copies, in lists and arrays too; UnityEvents and
        // [Serializable] classes are copied; other reference types are shared.
        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value is null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is UnityEventBase e) return e.Clone(map);
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (depth < 7 && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract &&
                !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // A value that gets this far is the same instance in the original and the copy.
            // Examples are a dictionary, a multi-dimensional array, a System class, or a
            // [Serializable] class nested seven deep. Unity does not serialise such fields, so its
            // clone keeps what the copy's own constructor gave.
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // There is no check for an inactive GameObject, so the coroutine is registered and
            // takes its first step right away. Unity instead logs an error that the coroutine
            // couldn't be started because the game object is inactive, and it does not run it.
            if (routine is null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            var co = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
            if (co.m_Nested != null) StopCoroutine(co.m_Nested);
        }

        // Runs the routine to its next yield and notes what it waits for.
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    more = false;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    StopCoroutine(co);
                    return;
                }
                object current = co.m_Routine.Current;
                co.m_Wait = current;
                co.m_Frame = Time.s_FrameCount;
                co.m_Nested = null;
                switch (current)
                {
                    case WaitForSeconds w:
                        co.m_Until = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForSecondsRealtime r:
                        co.m_Until = Time.s_UnscaledTime + r.waitTime;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        return;
                    case IEnumerator nested:
                        Coroutine child = StartCoroutine(co.m_Owner, nested);
                        co.m_Wait = child;
                        co.m_Nested = child;
                        if (child.m_Done) continue;
                        return;
                    default:
                        return;
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.s_FrameCount <= co.m_Frame) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return Time.s_Time + Epsilon >= co.m_Until;
                case WaitForSecondsRealtime _: return Time.s_UnscaledTime + Epsilon >= co.m_Until;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.m_IsDone;
                // Any other yielded value resumes in RunCoroutines, after Update of a later frame.
                // So WaitForEndOfFrame or WaitForFixedUpdate, if yielded, would not wait for the
                // end of the frame or for the physics step as they do in Unity.
                default: return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co)) Step(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- scenes ----

        internal static void RequestLoad(string name)
        {
            if (CheckScene(name)) s_PendingLoad = name;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            if (!CheckScene(name)) return null;
            var op = new AsyncOperation { m_SceneName = name };
            s_AsyncLoads.Add(op);
            return op;
        }

        private static bool CheckScene(string name)
        {
            if (s_SceneBuilders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
            return false;
        }

        private static void ProcessLoads()
        {
            if (s_PendingLoad != null)
            {
                string name = s_PendingLoad;
                s_PendingLoad = null;
                LoadNow(name);
            }
            foreach (AsyncOperation op in s_AsyncLoads.ToArray())
            {
                if (op.m_Progress < 0.9f || !op.allowSceneActivation) continue;
                s_AsyncLoads.Remove(op);
                LoadNow(op.m_SceneName);
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
        }

        /// <summary>
        /// Progress follows a fixed schedule here rather than real loading as in Unity. A load
        /// requested during a frame reads 0.3 at that frame's end, then 0.6 and 0.9 at the ends of
        /// the next two frames. ProcessLoads at the start of the following frame then builds the
        /// scene if allowSceneActivation is set, and only then reports 1 and isDone.
        /// </summary>
        private static void AdvanceAsyncLoads()
        {
            foreach (AsyncOperation op in s_AsyncLoads)
                if (op.m_Progress < 0.9f) op.m_Progress = (float)Math.Min(0.9, Math.Round(op.m_Progress + 0.3, 1));
        }

        private static void DestroyRoots(Func<GameObject, bool> which)
        {
            for (int pass = 0; pass < 10; pass++)
            {
                GameObject[] roots = AllObjects().Where(g => g.m_Transform.m_Parent is null && which(g)).ToArray();
                if (roots.Length == 0) return;
                foreach (GameObject root in roots) DestroyGameObject(root);
            }
        }

        // Unloads the active scene (DontDestroyOnLoad stays), builds the named one, wakes it, raises sceneLoaded.
        private static void LoadNow(string name)
        {
            SceneData old = s_ActiveScene;
            DestroyRoots(g => g.m_Scene == old);
            old.m_IsLoaded = false;
            var scene = new SceneData(name, true);
            s_ActiveScene = scene;
            s_Suspend++;
            try { s_SceneBuilders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Suspend--; }
            if (s_Suspend == 0)
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed)
                        foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
            SceneManager.RaiseSceneLoaded(new Scene(scene));
        }

        internal static void ResetWorld()
        {
            s_PendingLoad = null;
            s_AsyncLoads.Clear();
            s_DestroyQueue.Clear();
            s_Suspend = 0;
            DestroyRoots(g => true);
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_AsyncLoads.Clear();
            s_PendingLoad = null;
            s_ActiveScene.m_IsLoaded = false;
            s_DontDestroyScene.m_IsLoaded = false;
            s_ActiveScene = new SceneData("", true);
            s_DontDestroyScene = new SceneData("DontDestroyOnLoad", true);
            s_PrefabHome = new SceneData("", false);
            Camera.s_Enabled.Clear();
        }
    }
}
