// Stand-in for the engine's object model: objects that read as null once destroyed, game objects
// with components, the transform hierarchy, scripts, and Instantiate's field-by-field copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is GameObject g ? g.transform : ((Component)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// The given type is ignored and AddComponent adds nothing for it, unlike Unity, which adds
    /// each required component when the script is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        bool activeSelfValue = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        /// <summary>Host: adds a component, woken on the next step.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type, true));
        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Transforms are kept out of Engine.components, so
            // FindObjectsOfType(typeof(Transform)) finds none here, while Unity's returns every
            // active transform.
            if (!(c is Transform)) Engine.components.Add(c);
            return c;
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => activeSelfValue = value; }
        public void SetActive(bool value) => activeSelfValue = value;
        public void SetActiveRecursively(bool value)
        {
            activeSelfValue = value;
            foreach (Transform c in transform) c.gameObject.SetActiveRecursively(value);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : class => transform.Walk().SelectMany(g => g.components.OfType<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type t) => transform.Walk().SelectMany(g => g.components.Where(t.IsInstanceOfType)).ToArray();

        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        /// <summary>Calls the named method on every script of this object (the host's gizmo pass).</summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (var s in components.OfType<MonoBehaviour>().ToList()) Engine.Call(s, method, arg);
        }

        public static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
            {
                string[] parts = name.Substring(1).Split('/');
                var root = Engine.objects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                Transform t = root?.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.FindChild(parts[i]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            // A name containing '/' is compared whole against object names, so "a/b" finds nothing
            // unless an object has that exact name; Unity walks such a name as a hierarchy path.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// Any string is accepted as a tag, and an unknown one gives an empty array, unlike Unity,
        /// which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public Collider collider => gameObject.collider;
        public Camera camera => gameObject.camera;
        public GUIText guiText => gameObject.guiText;
        public GUITexture guiTexture => gameObject.guiTexture;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
        public Component[] GetComponentsInChildren(Type t) => gameObject.GetComponentsInChildren(t);

        internal bool woken, started;
        /// <summary>After a field-by-field copy: make the copy own what it must not share.</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine { internal IEnumerator routine; internal MonoBehaviour owner; }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            if (routine.MoveNext()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentValue;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set
            {
                // Only world position and rotation are restored; localScale stays as it was, while
                // Unity also changes the local scale to keep the world scale.
                Vector3 p = position; Quaternion r = rotation;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }
        /// <summary>Host: parents without keeping the world position.</summary>
        public void SetParent(Transform p) { parentValue?.children.Remove(this); parentValue = p; p?.children.Add(this); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.localToWorldMatrix.MultiplyPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.worldToLocalMatrix.MultiplyPoint(value);
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Vector3 target) => LookAt(target, Vector3.up);
        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            if (target - position != Vector3.zero) rotation = Quaternion.LookRotation(target - position, worldUp);
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Matches direct children by name only; Unity's lookup treats a name with '/' as a path to
        /// a deeper child.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<GameObject> Walk(bool all = false)
        {
            if (!all && !gameObject.activeInHierarchy) yield break;
            yield return gameObject;
            foreach (var c in children.ToList())
                foreach (var g in c.Walk(all)) yield return g;
        }
    }

    /// <summary>Instantiate: copies a hierarchy and its components field by field; references into the
    /// copied hierarchy point at the copies.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is Mesh mesh) return mesh.Copy();
            GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            copy.transform.position = position ?? root.transform.position;
            copy.transform.rotation = rotation ?? root.transform.rotation;
            foreach (var c in map.Values.OfType<Component>())
                foreach (var f in Fields(c.GetType()))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag };
            dst.SetActive(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.SetParent(parent);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                // Every instance field, private and non-serialized ones included, is copied by
                // reference, so lists and arrays are shared with the original; Unity's Instantiate
                // copies only serialized fields and gives the copy its own lists.
                foreach (var f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
                n.OnCloned();
                dst.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform) CopyTree(child.gameObject, dst.transform, map);
            return dst;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
