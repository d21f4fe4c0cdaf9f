// Stand-in for the Unity engine: the scene, the frame loop that calls the scripts, and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int pendingScene = -1;
        static bool inFrame;

        // Host: the builder of each scene index, which makes the scene's objects.
        public static Action[] builders;

        public static int sceneIndex { get; private set; } = -1;

        public static List<GameObject> ActiveObjects() => objects.Where(o => o.activeInHierarchy).ToList();

        internal static List<T> Active<T>() where T : Component => ActiveObjects().SelectMany(o => o.GetComponents<T>()).ToList();

        // Within a frame the scene is replaced when the frame ends; outside one at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
            if (!inFrame)
            {
                Load();
            }
        }

        static void Load()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            touching.Clear();
            sceneIndex = pendingScene;
            pendingScene = -1;
            // An index with no builder throws IndexOutOfRangeException here, or
            // NullReferenceException if builders was never set; Unity instead logs an error that
            // the scene is not in the build settings.
            builders[sceneIndex]();
        }

        // Host: one frame of Time.deltaTime.
        public static void Frame()
        {
            inFrame = true;
            Time.time += Time.deltaTime;
            var scripts = Active<MonoBehaviour>();
            foreach (var script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in scripts.Where(s => s.enabled && s.started && s.gameObject.activeInHierarchy))
            {
                Send(script, "Update");
            }
            Active<NavMeshAgent>().ForEach(agent => agent.Move());
            Active<Rigidbody>().ForEach(body => body.Move());
            SendOverlaps();
            foreach (var animator in Active<Animator>())
            {
                animator.Step();
            }
            foreach (var o in destroyQueue.ToList())
            {
                Remove(o);
            }
            destroyQueue.Clear();
            inFrame = false;
            if (pendingScene >= 0)
            {
                Load();
            }
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        // Boxes that began to overlap this frame: a trigger gets OnTriggerEnter, a falling body
        // OnCollisionEnter, on both objects.
        static void SendOverlaps()
        {
            var colliders = Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Only enter messages exist here, and a trigger fires with no Rigidbody on
                    // either collider; in Unity a trigger event needs a Rigidbody on one of the
                    // pair, and stay and exit messages are sent too.
                    if (a.gameObject == b.gameObject || !a.Overlaps(b) || !now.Add((a, b)) || touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendMessage(a.gameObject, "OnTriggerEnter", b);
                        SendMessage(b.gameObject, "OnTriggerEnter", a);
                    }
                    else if (Falls(a) || Falls(b))
                    {
                        SendMessage(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        static bool Falls(Collider collider) => collider.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic;

        internal static void SendMessage(GameObject target, string method, params object[] args)
        {
            foreach (var script in target.GetComponents<MonoBehaviour>())
            {
                Send(script, method, args);
            }
        }

        // Calls a script's method by name, private ones too; like the engine, an exception is logged
        // and the frame goes on.
        static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A handler whose parameter count differs from the arguments is skipped, so an
            // OnCollisionEnter() written without its Collision parameter is never called here,
            // though Unity accepts that form.
            if (info == null || info.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                info.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(script.GetType().Name + "." + method + ": " + e.InnerException);
            }
        }
    }
}
