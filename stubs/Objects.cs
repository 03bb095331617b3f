// A stand-in for the Unity engine, which these machines lack: objects, their components and the
// transform tree of a scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects keep their components in a list and add them to the engine's scene lists unless kept
    /// as prefabs; Instantiate copies an object tree, then runs Awake and OnEnable on the copied
    /// scripts.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        // A copy of the object, its components with their field values and its children, in the
        // scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            List<MonoBehaviour> made = new List<MonoBehaviour>();
            GameObject copy = Copy(original, made);
            copy.name = original.name + "(Clone)";
            // The rotation argument is ignored here, whereas Unity applies it to the copy.
            copy.transform.position = position;
            made.ForEach(Engine.Awaken);
            return copy;
        }

        static GameObject Copy(GameObject original, List<MonoBehaviour> made)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // This is a shallow copy, so fields that refer to objects inside the original
                // still point at the original's objects; Unity redirects such references to their
                // copies.
                Component clone = (Component)c.MemberwiseClone();
                copy.Attach(clone);
                if (clone is MonoBehaviour b)
                {
                    b.started = false;
                    made.Add(b);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, made).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;

        // Active when it and all its parents are.
        internal bool ActiveInHierarchy => active && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy);

        public void SetActive(bool value)
        {
            // This stub calls no OnEnable or OnDisable here, unlike Unity.
            active = value;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            Attach(c);
            if (c is MonoBehaviour b && !Engine.building)
            {
                Engine.Awaken(b);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                Engine.components.Add(c);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        // The first active object of that name in the scene, or null.
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.ActiveInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // Nothing rotates: up and right are fixed, and the position is kept in world space.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _position;

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 up => new Vector3(0, 1, 0);
        public Vector3 right => new Vector3(1, 0, 0);
        public int childCount => children.Count;

        // Setting the position moves the children with it.
        public Vector3 position
        {
            get => _position;
            set => Move(value - _position, true);
        }

        // A child keeps its world position; null makes it a root.
        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Move(Vector3 delta, bool carryBodies)
        {
            _position += delta;
            foreach (Transform child in children)
            {
                if (carryBodies || child.GetComponent<Rigidbody2D>() == null)
                {
                    child.Move(delta, carryBodies);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    // The engine calls a script's Awake, OnEnable, Start, FixedUpdate, Update, OnDisable and
    // trigger methods by name.
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }
}
