// Stand-in for Unity, not Unity itself: the scene's objects and the frame, in Unity's order, that a
// host runs with Engine.Frame; time, input, logging and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public float due, repeat;
            public int frame;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int frameCount;
        internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool running;

        // Unloads the scene, as loading another one does.
        public static void Clear()
        {
            objects.Clear();
            destroys.Clear();
            timers.Clear();
            touching.Clear();
            running = quit = false;
            Time.time = frameCount = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            if (!running)
            {
                running = true;
                foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
                    Refresh(root);
            }
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
                agent.Move(deltaTime);
            Triggers();
            foreach (var behaviour in Live().Where(b => b.started))
                behaviour.Send("Update");
            timers.RemoveAll(t => !t.owner);
            foreach (var timer in timers.ToList())
            {
                // A coroutine or Invoke on an inactive object waits here and goes on once the
                // object is active again, while Unity stops an object's coroutines when it is
                // deactivated.
                if (Time.time < timer.due || timer.frame == frameCount || !timer.owner.gameObject.activeInHierarchy)
                    continue;
                if (timer.routine != null)
                    Step(timer);
                else
                {
                    timer.owner.Send(timer.method);
                    timer.due += timer.repeat;
                    if (timer.repeat <= 0)
                        timers.Remove(timer);
                }
            }
            GUI.labels.Clear();
            foreach (var behaviour in Live().Where(b => b.started))
                behaviour.Send("OnGUI");
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                if (!due.obj.destroyed)
                    Kill(due.obj);
            }
            Input.keys.Clear();
            Input.mouseButton = false;
            OVRInput.held.Clear();
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        // Awake and OnEnable for the behaviours that came to life, OnDisable for those that left it.
        internal static void Refresh(GameObject root)
        {
            if (!running)
                return;
            foreach (var behaviour in Tree(root).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                bool on = behaviour.gameObject.activeInHierarchy && behaviour.enabled;
                if (on && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
                if (on != behaviour.live)
                {
                    behaviour.live = on;
                    behaviour.Send(on ? "OnEnable" : "OnDisable");
                }
            }
        }

        // Runs a coroutine to its next yield; WaitForSeconds or null say when it goes on.
        internal static void Step(Timer timer)
        {
            timers.Remove(timer);
            bool more;
            try { more = timer.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); return; }
            if (!more)
                return;
            timer.due = Time.time + (timer.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            timer.frame = frameCount;
            timers.Add(timer);
        }

        static void Kill(GameObject obj)
        {
            var tree = Tree(obj).ToList();
            obj.active = false;
            Refresh(obj);
            foreach (var behaviour in tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken))
                behaviour.Send("OnDestroy");
            foreach (var o in tree)
            {
                objects.Remove(o);
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            obj.transform.parent = null;
        }

        // OnTriggerEnter and OnTriggerExit go to both objects when a collider starts or stops
        // overlapping a trigger.
        static void Triggers()
        {
            var colliders = Physics.Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching).ToList())
                Message(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now).ToList())
                Message(pair, "OnTriggerExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live).ToList())
                    behaviour.Send(message, other);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// These draw nothing, where Unity draws the lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum KeyCode { W, A, S, D, R, Q, Space, Return, KeypadEnter, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    // Answers from what the host says is pressed in this frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool mouseButton;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 can be down here; Unity also reports the right and middle buttons, 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton;
    }
}

namespace UnityEngine.VR
{
    // The headset is a device this machine lacks: recentering says so.
    public static class InputTracking
    {
        /// <summary>
        /// Only prints a line, where Unity resets the headset's tracked origin.
        /// </summary>
        public static void Recenter() => Console.WriteLine("headset recentered");
    }
}
