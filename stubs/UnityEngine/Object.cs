// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// It renders nothing; it keeps the scene that the game's scripts work on.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool destroyed { get { return false; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Plain reference equality: unlike Unity's Equals, a destroyed object does not equal
            // null here.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here, and a component fails the cast, whereas Unity
            // clones the component's game object and returns the copied component.
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        // Done at the end of the frame, the children with it.
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored here, whereas Unity also removes a component
            // that is passed to it.
            if (obj is GameObject) Engine.Destroy((GameObject)obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool isDestroyed;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        internal override bool destroyed { get { return isDestroyed; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // A RectTransform among the types takes the place of the Transform, as on a UI object.
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // The engine holds one mesh filter a game object: asking for a second gives none.
            if (type == typeof(MeshFilter) && components.Exists(c => c is MeshFilter)) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
            else Engine.StopInactiveCoroutines();
        }

        // Calls the method of that name, public or not, on every component; inactive objects get nothing.
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool destroyed { get { return gameObject.isDestroyed; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal N.Matrix4x4 localToWorld
        {
            get
            {
                N.Matrix4x4 m = N.Matrix4x4.CreateScale(localScale.ToNumerics())
                    * N.Matrix4x4.CreateFromQuaternion(localRotation.ToNumerics())
                    * N.Matrix4x4.CreateTranslation(localPosition.ToNumerics());
                return m_parent == null ? m : m * m_parent.localToWorld;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                N.Matrix4x4 inverse;
                N.Matrix4x4.Invert(localToWorld, out inverse);
                return new Matrix4x4(inverse);
            }
        }

        public Vector3 position
        {
            get { return Vector3.FromNumerics(localToWorld.Translation); }
            set { localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint(value); }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_parent == null ? Vector3.one : m_parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                // Only the world position is kept: localRotation and localScale stay as they were,
                // unlike Unity, whose parent setter also keeps the world rotation and scale.
                position = world;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }
    }

    // Position and size are screen pixels, as on an overlay canvas; the position is the centre.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public void GetWorldCorners(Vector3[] corners)
        {
            // Rotation, scale and pivot are ignored here, while Unity's GetWorldCorners applies
            // them.
            Vector3 c = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = new Vector3(c.x - w, c.y - h, c.z);
            corners[1] = new Vector3(c.x - w, c.y + h, c.z);
            corners[2] = new Vector3(c.x + w, c.y + h, c.z);
            corners[3] = new Vector3(c.x + w, c.y - h, c.z);
        }
    }
}
