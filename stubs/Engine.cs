// Stand-in for Unity's player loop (the engine is not rebuilt): runs the scene frame by frame on
// simulated time, each frame Time.deltaTime long, as fast as it can.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static double time;
        public static bool quit;
        private static readonly List<Timer> timers = new List<Timer>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private class Timer
        {
            public GameObject host;
            public MonoBehaviour invoker;
            public double due;
            public Action action;
        }

        /// <summary>
        /// Empties the scene and forgets what the stand-ins hold, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            timers.Clear();
            touching.Clear();
            time = 0;
            quit = false;
            Input.escape = false;
            PlayerPrefs.Forget();
            Social.Forget();
            CnControls.CnInputManager.axes.Clear();
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0 && !quit; frames--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            time += Time.deltaTime;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            List<MonoBehaviour> fresh = live.Where(b => !b.started).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.started = true;
                behaviour.Call("Awake");
                behaviour.Call("OnEnable");
            }
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                behaviour.Call("Update");
            }
            Input.escape = false;
            // Due timers run in the order they fall due; one that an earlier one cancels is skipped.
            foreach (Timer timer in timers.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
            {
                if (timers.Remove(timer))
                {
                    timer.action();
                }
            }
            Physics();
            objects.RemoveAll(o => o.destroyed);
            timers.RemoveAll(t => t.host.destroyed);
        }

        internal static void Schedule(GameObject host, MonoBehaviour invoker, float delay, Action action)
        {
            timers.Add(new Timer { host = host, invoker = invoker, due = time + delay, action = action });
        }

        internal static void CancelInvokes(MonoBehaviour invoker)
        {
            timers.RemoveAll(t => t.invoker == invoker);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: WaitForSeconds resumes it that much later, anything
        /// else next frame.
        /// </summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Schedule(owner.gameObject, null, wait != null ? wait.seconds : Time.deltaTime, () => Step(owner, routine));
            }
        }

        /// <summary>
        /// Moves each body by its velocity, then calls OnTriggerEnter for each pair of boxes that
        /// began to overlap (in x and y: the game is seen from above). Boxes are sorted by their
        /// left edge and swept, so only boxes that meet in x are compared.
        /// </summary>
        private static void Physics()
        {
            List<(Collider collider, Vector3 position)> boxes = new List<(Collider, Vector3)>();
            foreach (GameObject obj in objects.Where(o => o.activeInHierarchy))
            {
                Rigidbody body = obj.GetComponent<Rigidbody>();
                if (body != null)
                {
                    obj.transform.position += body.velocity * Time.deltaTime;
                }
                foreach (Collider collider in obj.components.OfType<Collider>().Where(c => c.enabled))
                {
                    boxes.Add((collider, obj.transform.position));
                }
            }
            boxes.Sort((a, b) => (a.position.x - a.collider.size.x / 2).CompareTo(b.position.x - b.collider.size.x / 2));
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                (Collider a, Vector3 pa) = boxes[i];
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    (Collider b, Vector3 pb) = boxes[j];
                    if ((pb.x - pa.x) * 2 > a.size.x + b.size.x)
                    {
                        break;
                    }
                    if (Math.Abs(pa.y - pb.y) * 2 > a.size.y + b.size.y)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            // A pair is skipped when an earlier call in this frame turned one of its boxes off.
            foreach ((Collider a, Collider b) in entered)
            {
                if (a.Live && b.Live)
                {
                    a.gameObject.Touched(b);
                    b.gameObject.Touched(a);
                }
            }
        }
    }
}
