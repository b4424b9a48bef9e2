// Stand-in for Unity's engine: the object model (Object, GameObject, Component, Behaviour) and
// Object.Instantiate's hierarchy cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        /// <summary>
        /// Runtime hash codes can repeat across live objects, so these IDs are not unique the way
        /// Unity's instance IDs are.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is null ? destroyed : o is Object u && this == u;
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0) EngineLoop.pendingDestroy.Add(obj);
            else EngineLoop.timedDestroy.Add((Time.time + t, obj));
        }
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless that
        /// flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever hierarchy holds the target, while Unity accepts only root
            // objects (or components on them) and logs a warning otherwise.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.LiveObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, (position, rotation));

        static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 p, Quaternion r)? placed)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A non-hierarchy object gets a shallow copy, so its reference fields stay shared
                // with the original; Unity's Instantiate gives the copy its own serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            Transform t = root.transform, st = srcGo.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (parent == null || worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            if (parent == null) t.ls = st.lossyScale;
            if (placed.HasValue) { t.position = placed.Value.p; t.rotation = placed.Value.r; }
            EngineLoop.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            go.layer = src.layer; go.tag = src.tag; go._active = src._active;
            map[src] = go;
            map[src.transform] = go.transform;
            var st = src.transform; var dt = go.transform;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            if (st is RectTransform rs) CopyFields(rs, (RectTransform)dt, map);
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponentRaw(c.GetType());
            foreach (var child in st.children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(dt);
                cc.transform.lp = child.lp; cc.transform.lr = child.lr; cc.transform.ls = child.ls;
            }
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            // Copies every instance field, private and non-serialized ones included, while Unity
            // carries over only the fields its serializer handles.
            for (var type = from.GetType(); type != null && !engineBases.Contains(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // as Unity's serializer: delegates and dictionaries are not carried over
                    var v = f.GetValue(from);
                    if (!(v is Delegate) && !(v is IDictionary)) f.SetValue(to, Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.Copy();
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList l when l.GetType().IsGenericType && l.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                // Other reference values, such as instances of plain serializable classes, end up
                // shared between source and clone, whereas Unity gives the clone its own copies.
                default: return v;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool _active = true, isAsset, dontDestroy;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name; isAsset = asset;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._go = this;
            components.Add(_transform);
            if (!asset) EngineLoop.rootTransforms.Add(_transform);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        public bool activeSelf => _active;
        /// Active itself and all its parents (prefab assets included; they only never get messages).
        public bool activeInHierarchy => _active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && activeInHierarchy && !_transform.root.gameObject.isAsset;

        public void SetActive(bool value)
        {
            if (_active == value || destroyed) return;
            bool was = live; _active = value;
            if (!was && live) EngineLoop.Activate(this);
            else if (was && !live) EngineLoop.Deactivate(this);
        }
        /// <summary>
        /// There is no check that the tag is defined; Unity reports an error for a tag it does not
        /// know.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = AddComponentRaw(type);
            if (c is MonoBehaviour mb && live) EngineLoop.Awaken(mb);
            return c;
        }
        internal Component AddComponentRaw(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponentRaw(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) _transform.BecomeRect();
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            components.Add(c);
            if (c is MonoBehaviour m) EngineLoop.behaviours.Add(m);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.GetComponents<T>());
                foreach (var c in g._transform.children) Walk(c.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = _transform; t != null; t = t._parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        /// By name, or by path "a/b" (a leading "/" means from a root); active objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            var rest = string.Join("/", parts.Skip(1));
            foreach (var go in EngineLoop.LiveObjects())
            {
                if (go.name != parts[0] || (fromRoot && go._transform._parent != null)) continue;
                if (parts.Length == 1) return go;
                var t = go._transform.Find(rest);
                if (t != null && t.gameObject.live) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.LiveObjects().FirstOrDefault(g => g.tag == tag);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // Only a MeshRenderer is added; Unity's primitives also get a MeshFilter and a
            // collider.
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject => _go;
        public Transform transform => _go?._transform;
        public override string name { get => _go?.name; set { if (_go != null) _go.name = value; } }
        public string tag { get => _go.tag; set => _go.tag = value; }
        public bool CompareTag(string t) => _go.tag == t;
        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type type) => _go.GetComponent(type);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && _go != null && _go.live && mb.awoken)
                {
                    if (value && !mb.enableSent) { mb.enableSent = true; EngineLoop.Call(mb, "OnEnable"); }
                    else if (!value && mb.enableSent) { mb.enableSent = false; EngineLoop.Call(mb, "OnDisable"); }
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
