// Stands in for Unity's engine: the frame loop, destruction, coroutines, plain physics and
// scene loading, which a host drives one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scenes, by build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>Every object of the running scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static int? sceneToLoad;
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static double time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        /// <summary>One frame of 1/60 s. A scene asked for in the frame before is loaded first.</summary>
        public static void Frame()
        {
            if (sceneToLoad is int index)
            {
                Load(index);
            }
            frame++;
            // Each frame advances 1/60 s times timeScale, where Unity's deltaTime follows the real
            // time of the frame.
            Time.deltaTime = Time.timeScale / 60;
            time += Time.deltaTime;
            // Objects made with new GameObject or AddComponent get Awake only here, when the next
            // frame starts. Unity calls Awake as soon as an active object's component is created.
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Awaken);
            foreach (var behaviour in Behaviours().Where(b => b.enabled && started.Add(b)))
            {
                Send(behaviour, "Start");
            }
            Simulate();
            Each("Update");
            var running = routines;
            routines = new List<Routine>();
            foreach (var routine in running)
            {
                if (routine.owner && routine.owner.gameObject.activeInHierarchy && (frame < routine.frame || time < routine.time || Advance(routine)))
                {
                    routines.Add(routine);
                }
            }
            Each("LateUpdate");
            var due = doomed.Where(d => d.time <= time).ToList();
            doomed.RemoveAll(d => d.time <= time);
            due.ForEach(d => Kill(d.obj));
            Input.released.Clear();
            Input.touches.Clear();
        }

        /// <summary>Takes an object and its children out of the running scene, to serve as a prefab.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(child => Prefab(child.gameObject));
        }

        static void Load(int index)
        {
            sceneToLoad = null;
            objects.ToList().ForEach(Kill);
            awoken.Clear();
            started.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            scenes[index]();
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && started.Contains(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Messages are private methods, found by name.</summary>
        static void Send(MonoBehaviour behaviour, string message, object arg = null)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>To every behaviour of the object, enabled or not.</summary>
        static void SendAll(GameObject target, string message, object arg)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, arg));
        }

        internal static void Awaken(GameObject target)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().Where(awoken.Add).ToList())
            {
                Send(behaviour, "Awake");
            }
            target.transform.children.ToList().ForEach(child => Awaken(child.gameObject));
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.components.AddRange(original.components.Where(c => c is not Transform).Select(c => c.Copy(copy)));
            original.transform.children.ForEach(child => Copy(child.gameObject, copy.transform));
            return copy;
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, time + delay));

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject target)
            {
                target.transform.children.ToList().ForEach(child => Kill(child.gameObject));
                target.transform.parent = null;
                target.components.ForEach(c => c.destroyed = true);
                objects.Remove(target);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds that much game time.</summary>
        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            routine.frame = frame + 1;
            routine.time = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        static void Simulate()
        {
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var box in boxes.Where(b => b.GetComponent<Rigidbody>() != null))
            {
                var body = box.GetComponent<Rigidbody>();
                var position = box.transform.position;
                float bottom = position.y - box.size.y / 2;
                if (body.useGravity)
                {
                    body.fallSpeed += 9.81f * Time.deltaTime;
                    position.y -= body.fallSpeed * Time.deltaTime;
                }
                // A falling body comes to rest on top of a solid box that it was above.
                foreach (var other in boxes.Where(o => !o.isTrigger && Touches(position, box, o, 0)))
                {
                    float top = other.transform.position.y + other.size.y / 2;
                    if (bottom >= top - 0.001f)
                    {
                        position.y = top + box.size.y / 2;
                        body.fallSpeed = 0;
                    }
                }
                box.transform.position = position;
                touching.UnionWith(boxes.Where(o => Touches(position, box, o, 0.001f)).Select(o => (box, o)));
            }
            foreach (var (box, other) in touching.Except(contacts))
            {
                if (other.isTrigger)
                {
                    SendAll(box.gameObject, "OnTriggerEnter", other);
                    SendAll(other.gameObject, "OnTriggerEnter", box);
                }
                else
                {
                    Collide(box, other, "OnCollisionEnter");
                }
            }
            // Only collisions get an exit message here. Leaving a trigger sends nothing, where
            // Unity sends OnTriggerExit.
            foreach (var (box, other) in contacts.Except(touching).Where(pair => !pair.Item2.isTrigger))
            {
                Collide(box, other, "OnCollisionExit");
            }
            contacts = touching;
        }

        static void Collide(BoxCollider box, BoxCollider other, string message)
        {
            SendAll(box.gameObject, message, new Collision { gameObject = other.gameObject });
            SendAll(other.gameObject, message, new Collision { gameObject = box.gameObject });
        }

        /// <summary>
        /// Boxes are compared as axis-aligned at their world positions, ignoring rotation and
        /// scale, which Unity's box colliders follow.
        /// </summary>
        static bool Touches(Vector3 p, BoxCollider box, BoxCollider other, float margin)
        {
            var q = other.transform.position;
            return !ReferenceEquals(box.gameObject, other.gameObject)
                && Math.Abs(p.x - q.x) < (box.size.x + other.size.x) / 2
                && Math.Abs(p.y - q.y) < (box.size.y + other.size.y) / 2 + margin
                && Math.Abs(p.z - q.z) < (box.size.z + other.size.z) / 2;
        }
    }
}
