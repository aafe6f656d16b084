// Stand-in for the Unity engine's player loop: loads a scene built in code and runs its frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        private static FrameContext context;

        // Destroys the scene before, then loads the new one and wakes it.
        public static void Load(params GameObject[] scene)
        {
            foreach (GameObject root in roots.ToArray())
            {
                root.Kill();
            }
            destroyQueue.Clear();
            overlaps.Clear();
            context = new FrameContext();
            SynchronizationContext.SetSynchronizationContext(context);
            roots.AddRange(scene);
            foreach (GameObject root in scene)
            {
                root.Awaken();
            }
        }

        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (Behaviour behaviour in Components().OfType<Behaviour>())
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // Exactly one FixedUpdate runs per frame here, whereas Unity runs as many fixed steps
            // as elapsed time calls for, zero or more.
            Broadcast("FixedUpdate");
            CheckTriggers();
            context.Run();
            Broadcast("Update");
            foreach (Object obj in destroyQueue.ToArray())
            {
                obj.Kill();
            }
            destroyQueue.Clear();
            Input.Clear();
        }

        internal static List<Component> Components()
        {
            var list = new List<Component>();
            foreach (GameObject root in roots.ToArray())
            {
                root.Collect(list);
            }
            return list;
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour behaviour in Components().OfType<Behaviour>())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        private static void CheckTriggers()
        {
            Collider2D[] colliders = Components().OfType<Collider2D>().ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 between = a.transform.position - b.transform.position;
                    // Colliders are circles tested by centre distance, and no Rigidbody2D is
                    // needed. Unity's 2D physics needs one on at least one object of the pair
                    // before trigger messages are sent.
                    if (!a.isTrigger && !b.isTrigger || between.magnitude >= a.radius + b.radius)
                    {
                        // Leaving only forgets the pair: this stub sends no OnTriggerExit2D or
                        // OnTriggerStay2D, which Unity does send.
                        overlaps.Remove((a, b));
                    }
                    else if (overlaps.Add((a, b)))
                    {
                        TriggerEnter(a, b);
                        TriggerEnter(b, a);
                    }
                }
            }
        }

        private static void TriggerEnter(Collider2D self, Collider2D other)
        {
            foreach (Behaviour behaviour in self.gameObject.components.OfType<Behaviour>().ToArray())
            {
                // Disabled behaviours are skipped here, while Unity sends trigger messages to
                // disabled MonoBehaviours too.
                if (behaviour.enabled)
                {
                    Send(behaviour, "OnTriggerEnter2D", other);
                }
            }
        }

        // Messages are found by name, private ones too.
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Safely(() => method.Invoke(component, args));
            }
        }

        // An exception is logged, as Unity does, and the frame goes on.
        internal static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        // Work posted from await or a socket runs once a frame on the engine's thread.
        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                queue.Enqueue((callback, state));
            }

            public void Run()
            {
                for (int count = queue.Count; count > 0 && queue.TryDequeue(out var work); count--)
                {
                    Safely(() => work.Item1(work.Item2));
                }
            }
        }
    }
}
