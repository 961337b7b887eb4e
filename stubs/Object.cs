/*
 * Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
 * Transform, RectTransform); Unity does not run here. Every GameObject lives in one scene list
 * until it is destroyed. Destroy takes effect at the end of the frame, and a destroyed object then
 * equals null, as in Unity. Positions and rotations are kept as world values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            if (!aLive || !bLive) return aLive == bLive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyQueue.Add(obj);
        }

        /// <summary>
        /// The components of that type on active objects, in the order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.activeInHierarchy) list.AddRange(g.components.OfType<T>());
            return list.ToArray();
        }

        /// <summary>
        /// Only prefabs from Resources are copied: their builder makes the fresh copy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject carrying a builder from Resources.RegisterPrefab can be copied;
            // anything else throws here, whereas Unity clones any object.
            GameObject copy = ((GameObject)original).prefabBuilder();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> prefabBuilder;
        bool active = true;

        public int layer;

        public Transform transform { get; private set; }

        /// <summary>
        /// Only RectTransform is read from the types: UI objects get one instead of a Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            all.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also send OnEnable or OnDisable.
            active = value;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            // Awake runs at once even on an inactive object, and no OnEnable follows; Unity waits
            // for the object to become active.
            PlayerLoop.Send(c, "Awake");
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// Self first, then each child's subtree in child order.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included; Unity's default leaves them out unless
            // includeInactive is passed.
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            foreach (Component c in components)
                if (c is T found) list.Add(found);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(list);
        }

        /// <summary>
        /// Finds an active object by name, the first made.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in all)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            transform.SetParent(null);
            // No OnDestroy is sent; Unity calls it.
            foreach (Component c in components)
                c.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Kept as a world value: a child stays put when its parent moves, where Unity would carry
        /// it along.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Quaternion localRotation
        {
            // The same value as rotation, so the parent's rotation is never applied, unlike Unity.
            get { return rotation; }
            set { rotation = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>
    /// A UI rectangle: its position is its pivot point in screen pixels.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>
        /// Bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // Rotation and scale are ignored here, unlike Unity.
            Rect r = rect;
            float left = position.x + r.x, bottom = position.y + r.y;
            corners[0] = new Vector3(left, bottom, 0f);
            corners[1] = new Vector3(left, bottom + r.height, 0f);
            corners[2] = new Vector3(left + r.width, bottom + r.height, 0f);
            corners[3] = new Vector3(left + r.width, bottom, 0f);
        }
    }
}
