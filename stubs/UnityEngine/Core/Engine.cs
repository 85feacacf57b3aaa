// Stand-in for the Unity player's runtime (UnityEngine internals): the registry of live objects,
// object lifetime (Awake, OnEnable, Start, OnDisable, OnDestroy), Instantiate's cloning with
// Unity's serialisation rules, the frame loop, the coroutine scheduler, SendMessage, triggers,
// raycasts and level loading. The host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static List<Component> pendingAwake = new List<Component>();
        static HashSet<Component> pendingAwakeSet = new HashSet<Component>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferDepth;
        static string pendingLevel;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- registry and lifetime ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c._go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            if (c is Collider col)
                colliders.Add(col);
        }

        internal static object CreateRaw(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
                return go.transform;
            var c = (Component)CreateRaw(type);
            Attach(go, c);
            Normalise(c);
            Refresh(c);
            return c;
        }

        internal static bool IsPrefabPart(GameObject go)
        {
            return go.transform.root.gameObject.isPrefabRoot;
        }

        // An object of the running scene: not destroyed, active, not a prefab.
        internal static bool IsLive(GameObject go)
        {
            return !go.destroyed && go.activeInHierarchy && !IsPrefabPart(go);
        }

        // Brings a component's callbacks in line with its state: Awake once it is first in the
        // scene and active (deferred while a scene or a clone is being built), OnEnable/OnDisable
        // as it becomes live or not; an inactive object's coroutines stop.
        internal static void Refresh(Component c)
        {
            if (c.destroyed)
                return;
            GameObject go = c._go;
            if (!c.awoken)
            {
                if (!IsLive(go))
                    return;
                if (deferDepth > 0)
                {
                    if (pendingAwakeSet.Add(c))
                        pendingAwake.Add(c);
                    return;
                }
                c.awoken = true;
                if (c is MonoBehaviour)
                    Call(c, "Awake");
            }
            var mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            bool inScene = IsLive(go);
            bool live = inScene && mb._enabled;
            if (live && !mb.enabledNotified)
            {
                mb.enabledNotified = true;
                Call(mb, "OnEnable");
            }
            else if (!live && mb.enabledNotified)
            {
                mb.enabledNotified = false;
                Call(mb, "OnDisable");
            }
            if (!inScene)
                StopCoroutines(mb, null);
        }

        static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform child in go.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value, bool recursive)
        {
            if (recursive)
                SetFlagTree(go, value);
            else
            {
                if (go.activeSelfFlag == value)
                    return;
                go.activeSelfFlag = value;
            }
            RefreshTree(go);
        }

        static void SetFlagTree(GameObject go, bool value)
        {
            go.activeSelfFlag = value;
            foreach (Transform child in go.transform.children)
                SetFlagTree(child.gameObject, value);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive, bool wasPrefab)
        {
            if (wasActive != go.activeInHierarchy || wasPrefab != IsPrefabPart(go))
                RefreshTree(go);
        }

        static void BeginDefer()
        {
            deferDepth++;
        }

        static void EndDefer()
        {
            if (--deferDepth > 0)
                return;
            while (pendingAwake.Count > 0)
            {
                List<Component> batch = pendingAwake;
                pendingAwake = new List<Component>();
                pendingAwakeSet = new HashSet<Component>();
                foreach (Component c in batch)
                    Refresh(c);
            }
        }

        // Serialised fields: null strings read "" and null lists/arrays are empty, as Unity's
        // serialiser leaves the components of scene objects and prefabs.
        internal static void Normalise(Object obj)
        {
            for (Type t = obj.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine")
                    continue;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!IsSerialized(f) || f.GetValue(obj) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(obj, "");
                    else if (ft.IsArray)
                        f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (IsList(ft))
                        f.SetValue(obj, Activator.CreateInstance(ft));
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)CreateRaw(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject srcRoot = original as GameObject ?? ((Component)original)._go;
            BeginDefer();
            try
            {
                GameObject root = CloneTree(srcRoot, null, map);
                root.name = srcRoot.name + "(Clone)";
                root.transform._localPosition = setPose ? position : srcRoot.transform.position;
                root.transform._localRotation = setPose ? rotation : srcRoot.transform.rotation;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                RefreshTree(root);
                return map[original];
            }
            finally
            {
                EndDefer();
            }
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            if (parent != null)
            {
                t._parent = parent.transform;
                parent.transform.children.Add(t);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)CreateRaw(c.GetType());
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
                CloneTree(child.gameObject, go, map);
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)
                || t == typeof(Transform);
        }

        // Game scripts: their serialised fields. Engine components (UnityEngine): all their state.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b)
                ((Behaviour)dst)._enabled = b._enabled;
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (engineType ? !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
            Normalise(dst);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is Array array)
            {
                if (array.Rank != 1)
                    return value;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value)
                    copy.Add(CopyValue(e, map, depth));
                return copy;
            }
            if (IsCustomSerializable(t))
            {
                if (depth >= 7)
                    return null;
                object copy = CreateRaw(t);
                for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Declared))
                        if (IsSerialized(f))
                            f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
                return false;
            if (!f.IsPublic && !f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField"))
                return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t))
                return IsElementType(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine")
                return true;
            return IsCustomSerializable(t);
        }

        static bool IsElementType(Type t)
        {
            return !t.IsArray && !IsList(t) && IsSerializableType(t);
        }

        static bool IsCustomSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsAbstract || t.IsGenericType || t.IsInterface)
                return false;
            if (typeof(Object).IsAssignableFrom(t) || !t.IsDefined(typeof(SerializableAttribute), false))
                return false;
            string ns = t.Namespace ?? "";
            return ns != "UnityEngine" && ns != "System" && !ns.StartsWith("System.");
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
                return;
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.scaledTime + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        ComponentGoing(c);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components)
                        c.destroyed = true;
                    g.destroyed = true;
                }
                Transform p = go.transform._parent;
                if (!ReferenceEquals(p, null))
                    p.children.Remove(go.transform);
            }
            else if (obj is Transform)
                Console.WriteLine("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component comp)
            {
                ComponentGoing(comp);
                comp._go.components.Remove(comp);
                comp.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        static void ComponentGoing(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (mb.enabledNotified)
            {
                mb.enabledNotified = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken)
                Call(mb, "OnDestroy");
            StopCoroutines(mb, null);
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
                Subtree(child.gameObject, all);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._go;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- finding and messages ----

        internal static List<Object> FindAll(Type type)
        {
            var found = new List<Object>();
            bool wantObjects = type == typeof(GameObject);
            foreach (GameObject go in objects)
            {
                if (!IsLive(go))
                    continue;
                if (wantObjects)
                    found.Add(go);
                else
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c))
                            found.Add(c);
            }
            return found;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in objects)
                    if (IsLive(go) && ReferenceEquals(go.transform._parent, null) && go.name == parts[0])
                    {
                        if (parts.Length == 1)
                            return go;
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && IsLive(t.gameObject))
                            return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in objects)
                if (IsLive(go) && go.name == name)
                    return go;
            return null;
        }

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.WriteLine(e.ToString());
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // Calls a message method (any visibility) if the component's class has one.
        static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            return m == null ? null : Invoke(m, c, args);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            if (!IsLive(go))
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = FindMethod(c.GetType(), name, hasValue ? 1 : 0) ?? FindMethod(c.GetType(), name, hasValue ? 0 : 1);
                if (m == null)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                Invoke(m, c, ps.Length == 0 ? new object[0] : new[] { ConvertArg(value, ps[0].ParameterType) });
            }
        }

        internal static object ConvertArg(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return Enum.ToObject(type, value);
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null)
                return null;
            if (owner.destroyed || !IsLive(owner._go))
            {
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner._go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, hasValue ? 1 : 0) ?? FindMethod(owner.GetType(), methodName, hasValue ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Console.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            var routine = (IEnumerator)Invoke(m, owner, ps.Length == 0 ? new object[0] : new[] { ConvertArg(value, ps[0].ParameterType) });
            return StartCoroutine(owner, routine, methodName);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName))
                    Stop(co);
        }

        static void Stop(Coroutine co)
        {
            co.finished = true;
            foreach (Coroutine w in co.waiters)
            {
                w.wait = Coroutine.Wait.NextFrame;
                w.readyFrame = Time.frameCount + 1;
            }
            co.waiters.Clear();
        }

        static void Advance(Coroutine co)
        {
            if (co.finished)
                return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (co.finished)
                return;
            if (!more)
            {
                co.finished = true;
                Coroutine[] waiters = co.waiters.ToArray();
                co.waiters.Clear();
                foreach (Coroutine w in waiters)
                    if (!w.finished && w.wait == Coroutine.Wait.Other)
                    {
                        if (OwnerLive(w))
                            Advance(w);
                        else
                            Stop(w);
                    }
                return;
            }
            object yielded = co.routine.Current;
            co.readyFrame = Time.frameCount + 1;
            co.wait = Coroutine.Wait.NextFrame;
            if (yielded is WaitForSeconds w4s)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.resumeTime = Time.scaledTime + w4s.seconds;
            }
            else if (yielded is WaitForEndOfFrame)
                co.wait = Coroutine.Wait.EndOfFrame;
            else
            {
                Coroutine inner = yielded as Coroutine;
                if (inner == null && yielded is IEnumerator nested)
                    inner = StartCoroutine(co.owner, nested, null);
                if (inner != null && !inner.finished)
                {
                    co.wait = Coroutine.Wait.Other;
                    inner.waiters.Add(co);
                }
            }
        }

        static bool OwnerLive(Coroutine co)
        {
            return !co.owner.destroyed && IsLive(co.owner._go);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished)
                    continue;
                if (!OwnerLive(co))
                {
                    Stop(co);
                    continue;
                }
                if (endOfFrame)
                {
                    if (co.wait == Coroutine.Wait.EndOfFrame)
                        Advance(co);
                }
                else if (co.wait == Coroutine.Wait.NextFrame && Time.frameCount >= co.readyFrame)
                    Advance(co);
                else if (co.wait == Coroutine.Wait.Seconds && Time.frameCount >= co.readyFrame
                         && Time.scaledTime >= co.resumeTime - 1e-6)
                    Advance(co);
            }
        }

        // ---- space: bounds, triggers, raycasts ----

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            float[] min = { float.MaxValue, float.MaxValue, float.MaxValue };
            float[] max = { float.MinValue, float.MinValue, float.MinValue };
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    center.x + ((i & 1) != 0 ? 0.5f : -0.5f) * size.x,
                    center.y + ((i & 2) != 0 ? 0.5f : -0.5f) * size.y,
                    center.z + ((i & 4) != 0 ? 0.5f : -0.5f) * size.z);
                Vector3 w = t.TransformPoint(corner);
                float[] c = { w.x, w.y, w.z };
                for (int k = 0; k < 3; k++)
                {
                    min[k] = Math.Min(min[k], c[k]);
                    max[k] = Math.Max(max[k], c[k]);
                }
            }
            var lo = new Vector3(min[0], min[1], min[2]);
            var hi = new Vector3(max[0], max[1], max[2]);
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y
                && amin.z < bmax.z && bmin.z < amax.z;
        }

        static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && IsLive(c._go);
        }

        static void Triggers()
        {
            Collider[] live = colliders.Where(Usable).ToArray();
            Bounds[] boxes = live.Select(c => c.bounds).ToArray();
            bool[] bodies = live.Select(c => HasBody(c.transform)).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Transform a = live[i].transform, b = live[j].transform;
                    if (!(bodies[i] || bodies[j]) || a.IsChildOf(b) || b.IsChildOf(a))
                        continue;
                    if (Overlap(boxes[i], boxes[j]))
                        now.Add((live[i], live[j]));
                }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var pair in now)
            {
                string message = before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(pair.Item1, pair.Item2, message);
                Tell(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in before)
                if (!now.Contains(pair) && Usable(pair.Item1) && Usable(pair.Item2))
                {
                    Tell(pair.Item1, pair.Item2, "OnTriggerExit");
                    Tell(pair.Item2, pair.Item1, "OnTriggerExit");
                }
        }

        // As Unity: a trigger pair needs a Rigidbody on one side, on the collider's object or a parent.
        static bool HasBody(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>())
                    return true;
            return false;
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (self.destroyed || other.destroyed)
                return;
            foreach (Component c in self._go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    Call(c, message, other);
        }

        internal static bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            Collider best = null;
            float bestDistance = maxDistance;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Collider c in colliders)
            {
                if (!Usable(c))
                    continue;
                Bounds b = c.bounds;
                float distance;
                if (RayBox(o, d, b.min, b.max, out distance) && distance <= bestDistance)
                {
                    best = c;
                    bestDistance = distance;
                }
            }
            hit = new RaycastHit();
            if (best == null)
                return false;
            hit = MakeHit(best, o + d * bestDistance, bestDistance);
            return true;
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            distance = 0f;
            for (int k = 0; k < 3; k++)
            {
                if (dd[k] == 0f)
                {
                    if (oo[k] < lo[k] || oo[k] > hi[k])
                        return false;
                    continue;
                }
                float t1 = (lo[k] - oo[k]) / dd[k], t2 = (hi[k] - oo[k]) / dd[k];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0f)
                return false;
            distance = tmin;
            return true;
        }

        static RaycastHit MakeHit(Collider c, Vector3 point, float distance)
        {
            return new RaycastHit { collider = c, point = point, distance = distance };
        }

        // ---- frames and levels ----

        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
        }

        internal static void LoadLevelNow(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Console.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform._parent, null) && !go.isPrefabRoot && !go.keepOnLoad)
                    DestroyNow(go);
            objects.RemoveAll(g => g.destroyed || IsPrefabPart(g));
            behaviours.RemoveAll(c => c.destroyed || IsPrefabPart(c._go));
            colliders.RemoveAll(c => c.destroyed || IsPrefabPart(c._go));
            pendingDestroys.RemoveAll(p => Object.IsNull(p.Key));
            Application.loadedLevelName = name;
            Time.levelTime = 0;
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb._enabled && IsLive(mb._go);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Ready(mb))
                    Call(mb, message);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb._enabled || !IsLive(mb._go))
                        continue;
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                        StartCoroutine(mb, routine, null);
                }
            }
        }

        internal static void Step()
        {
            Time.Advance();
            Input.NextFrame();
            RunStarts();
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            Triggers();
            CallAll("OnGUI");
            RunCoroutines(true);
            var due = pendingDestroys.Where(p => p.Value <= Time.scaledTime + 1e-6).ToList();
            pendingDestroys.RemoveAll(p => p.Value <= Time.scaledTime + 1e-6);
            foreach (var p in due)
                DestroyNow(p.Key);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.finished);
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                    c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingAwake = new List<Component>();
            pendingAwakeSet = new HashSet<Component>();
            touching = new HashSet<(Collider, Collider)>();
            deferDepth = 0;
            pendingLevel = null;
            Application.loadedLevelName = "";
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Forget();
            FingerGestures.Reset();
        }
    }
}
