// Stands in for the game engine: objects, components and the behaviours' life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void Destroy(Object obj) { if (obj is object) Engine.destroyQueue.Add(obj); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && c is Behaviour b && activeInHierarchy) { Engine.Awaken(b); Engine.Enable(b); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            // Deactivating only drops coroutines here and sends no OnDisable, while Unity also
            // calls OnDisable on the object's enabled behaviours.
            if (!value) { Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy); return; }
            var wake = new List<Behaviour>();
            Engine.Collect(this, wake);
            foreach (Behaviour b in wake) Engine.Awaken(b);
            foreach (Behaviour b in wake) Engine.Enable(b);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches inactive children too in this stub, while Unity's GetComponentInChildren()
        /// without arguments skips inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if ((found = child.GetComponentInChildren<T>()) != null) return found;
            return default;
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// Stored per transform and not combined with the parent's, unlike Unity, where rotation is
        /// the world rotation including all parents.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        // The parent's position is added; its rotation and scale are not applied.
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awakened, started;
        internal int joinFrame;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                // Turning a behaviour off sends no OnDisable here, unlike Unity.
                _enabled = value;
                if (value && awakened && gameObject.activeInHierarchy) Engine.Enable(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
