// Stand-in for the Unity engine's UnityEngine API, written for this project's scripts; it is not Unity.
// Objects, components, the transform tree, prefab copies and Unity's null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's rule: a destroyed object equals null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            foreach (Component c in map.Values.OfType<Component>().ToList())
            {
                Repoint(c, map);
            }
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform, parent);
            foreach (Component c in source.components.Where(c => c is not Transform))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Copy(source.transform.GetChild(i).gameObject, copy.transform, map);
            }
            return copy;
        }

        // Fields that point inside the copied tree now point at the copies; arrays and lists are copied.
        static void Repoint(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c), n = Repointed(v, map);
                    if (!ReferenceEquals(v, n)) f.SetValue(c, n);
                }
            }
        }

        static object Repointed(object v, Dictionary<object, object> map)
        {
            if (v is null) return null;
            if (map.TryGetValue(v, out object k)) return k;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) n.SetValue(Repointed(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Repointed(e, map));
                return n;
            }
            return v;
        }

        public static void Destroy(Object obj, float t = 0) => Host.pending.Add((obj, t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Host.Method(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Host.Call(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                throw new MissingMethodException($"SendMessage {methodName} has no receiver on {name}");
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => Host.Scene().FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        Vector3 local;
        float angle;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        internal Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal Vector3 lossyScale => parentTransform == null ? localScale : Scaled(parentTransform.lossyScale, localScale, false);
        float worldAngle => angle + (parentTransform == null ? 0 : parentTransform.worldAngle);

        // Children follow their parent's position and scale.
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + Scaled(parentTransform.lossyScale, local, false);
            set => local = parentTransform == null ? value : Scaled(parentTransform.lossyScale, value - parentTransform.position, true);
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
        }

        internal void CopyLocal(Transform source, Transform p)
        {
            parentTransform = p;
            p?.children.Add(this);
            local = source.local;
            angle = source.angle;
            localScale = source.localScale;
        }

        internal void Detach() => parentTransform?.children.Remove(this);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                float r = worldAngle * MathF.PI / 180;
                translation = new Vector3(translation.x * MathF.Cos(r) - translation.y * MathF.Sin(r), translation.x * MathF.Sin(r) + translation.y * MathF.Cos(r), translation.z);
            }
            position = position + translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => angle += eulers.z;

        static Vector3 Scaled(Vector3 s, Vector3 v, bool divide) => divide
            ? new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z)
            : new Vector3(s.x * v.x, s.y * v.y, s.z * v.z);
    }
}
