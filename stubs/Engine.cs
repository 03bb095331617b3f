// A stand-in for the Unity engine, which these machines lack: the loop that Unity runs. Unity has
// no public form for these calls; only the engine's part (the example and the tests) makes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static string activeScene;
        internal static string pendingScene;
        internal static bool building;

        // Registers the scene's builder under its name and loads the scene now: the old scene's
        // enabled scripts get OnDisable, its objects are dropped, and the new one is built and
        // gets Awake and OnEnable.
        public static void Load(string name, Action build)
        {
            builders[name] = build;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(Runs).ToList())
            {
                Call(b, "OnDisable");
            }
            objects.Clear();
            components.Clear();
            touching.Clear();
            activeScene = name;
            building = true;
            build();
            building = false;
            components.OfType<MonoBehaviour>().ToList().ForEach(Awaken);
        }

        // Keeps the object and its children outside the scene, as a prefab.
        public static void KeepAsPrefab(GameObject prefab)
        {
            prefab.inScene = false;
            objects.Remove(prefab);
            components.RemoveAll(c => c.gameObject == prefab);
            foreach (Transform child in prefab.transform.children)
            {
                KeepAsPrefab(child.gameObject);
            }
        }

        // One fixed step: Start where it is due, FixedUpdate, the physics, then Update; a scene
        // asked for by SceneManager.LoadScene is loaded at its end.
        public static void Step()
        {
            Run(null);
            Run("FixedUpdate");
            Simulate();
            Run("Update");
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name, builders[name]);
            }
        }

        // Raises one phase of an action with a value; a disabled action raises nothing.
        public static void Raise(InputAction action, InputActionPhase phase, object value)
        {
            if (InputSystem.InputSystem.enabled.Contains(action))
            {
                action.Raise(phase, value);
            }
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.gameObject.ActiveInHierarchy)
            {
                Call(b, "Awake");
                if (b.enabled)
                {
                    Call(b, "OnEnable");
                }
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.ActiveInHierarchy;
        }

        static void Run(string method)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!Runs(b))
                {
                    continue;
                }
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (method != null)
                {
                    Call(b, method);
                }
            }
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Simulate()
        {
            float dt = Time.deltaTime;
            List<BoxCollider2D> boxes = components.OfType<BoxCollider2D>().Where(c => c.enabled && c.gameObject.ActiveInHierarchy).ToList();
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(r => r.gameObject.ActiveInHierarchy).ToList())
            {
                body.velocity += body.force * (dt / body.mass);
                body.force = new Vector2();
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.Move(body.velocity * dt, false);
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                if (box == null || box.isTrigger || !boxes.Contains(box))
                {
                    continue;
                }
                // A body that falls into a solid box with no body of its own is set on top of it.
                foreach (BoxCollider2D ground in boxes)
                {
                    if (!ground.isTrigger && ground.GetComponent<Rigidbody2D>() == null && body.velocity.y <= 0 && box.Overlaps(ground))
                    {
                        float top = ground.Center.y + ground.size.y / 2;
                        body.transform.Move(new Vector3(0, top - box.Center.y + box.size.y / 2, 0), false);
                        body.velocity.y = 0;
                    }
                }
            }

            // Triggers: two boxes, at least one a trigger, not both of one body.
            List<Rigidbody2D> bodies = boxes.Select(BodyOf).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && (bodies[i] == null || bodies[i] != bodies[j]) && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(now).ToList())
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToList())
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        static Rigidbody2D BodyOf(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }

        static void Send(Collider2D box, string method, Collider2D other)
        {
            foreach (MonoBehaviour b in box.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, method, other);
            }
        }
    }
}
