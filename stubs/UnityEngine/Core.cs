// Stand-in for the Unity engine (not Unity itself): objects, game objects, components, transforms
// and behaviours, with the lookup, activation and lifetime rules the game scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other is null && destroyed;
        }

        public override int GetHashCode() => id;

        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.destroy(obj);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // An original that is a Component reaches Engine.instantiate as null here, unlike
            // Unity, which clones the component's object and returns the copied component.
            return (T)(Object)Engine.instantiate(original as GameObject, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool prefabRoot;
        bool activeSelfFlag = true;
        string tagName = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.attach(this);
            components.Add(transform);
            Engine.register(this);
        }

        public GameObject() : this("New Game Object") { }

        public Transform transform { get; }
        public GameObject gameObject => this;

        public string tag
        {
            get => tagName;
            // Any string is accepted, unlike Unity, which throws a UnityException when the tag is
            // not defined.
            set => tagName = value;
        }

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy =>
            activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Objects under a prefab root are templates: they never wake, update or show in lookups.
        /// </summary>
        internal bool isPrefab => transform.root.gameObject.prefabRoot;

        internal bool live => !destroyed && !isPrefab;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.activeChanged(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default;
        }

        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        /// <summary>
        /// Searches this object first, then its children depth first, skipping inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.attach(this);
            components.Add(component);
            Engine.componentAdded(component);
            return component;
        }

        public bool CompareTag(string tag) => tagName == tag;

        /// <summary>
        /// Calls the named method on every behaviour of this object, with the value when it takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Engine.message(b, methodName, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// Active objects only, oldest first; an undefined tag throws as in Unity.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            if (!Engine.tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
            return Engine.sceneObjects.Where(o => o.tagName == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => owner.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub: changing it calls no OnEnable or OnDisable, whereas Unity
        /// calls them when an active behaviour is toggled.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null
                ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                localPosition = new Vector3(divide(local.x, s.x), divide(local.y, s.y), divide(local.z, s.z));
            }
        }

        static float divide(float a, float b) => b == 0 ? 0 : a / b;

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        /// <summary>
        /// Only world position and rotation are kept when worldPositionStays is true; localScale is
        /// left as it is, unlike Unity, which also adjusts it to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.activeChanged(gameObject);
        }

        internal void detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
