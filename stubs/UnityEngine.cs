// A stand-in for Unity, written for this project: Unity is not on these machines. It holds the
// object model, the frame loop, coroutines, time and input that the game's scripts call, and no
// more. Engine is the host's side: the example steps frames with it, as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;

        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        /// <summary>
        /// The object counts as destroyed at once, so it equals null right after this call; Unity
        /// destroys it only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
                foreach (var component in gameObject.components) component.destroyed = true;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => !o.destroyed && o.active && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.coroutines)
                if (ReferenceEquals(coroutine.owner, this)) coroutine.done = true;
        }

        // Messages go by name to public and private methods alike.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(this, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object yielded;
        int yieldFrame;
        double waited;

        internal void MoveNext()
        {
            done = !routine.MoveNext();
            yielded = done ? null : routine.Current;
            yieldFrame = Engine.frameCount;
            waited = 0;
        }

        // A yield is first checked on the frame after it was made.
        internal bool Ready()
        {
            if (yieldFrame == Engine.frameCount) return false;
            switch (yielded)
            {
                case WaitForSeconds wait: waited += Time.deltaTime; return waited + 1e-4 >= wait.seconds;
                case WaitUntil until: return until.predicate();
                case Coroutine other: return other.done;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { E, R }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        // The host presses a key; GetKeyDown is true for it during the next frame only.
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>The host's side of the stand-in: it unloads the scene and steps its frames.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Unload()
        {
            foreach (var o in objects) Object.Destroy(o);
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
        }

        /// <summary>Unloads the scene and starts time, frames and input anew.</summary>
        public static void Reset()
        {
            Unload();
            frameCount = 0;
            Time.time = 0;
            Input.Clear();
            SceneManagement.SceneManager.active = default;
        }

        // The components of active objects; of behaviours, the enabled ones unless evenDisabled.
        static List<T> Live<T>(bool evenDisabled = false) where T : Component =>
            objects.Where(o => !o.destroyed && o.activeSelf).SelectMany(o => o.components.OfType<T>())
                .Where(c => !c.destroyed && (evenDisabled || c is not Behaviour b || b.enabled)).ToList();

        /// <summary>One frame: Awake and Start where due, triggers, Update, coroutines, LateUpdate.</summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);

            foreach (var b in Live<MonoBehaviour>(evenDisabled: true))
                if (!b.awoken && !b.destroyed) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in Live<MonoBehaviour>())
                if (!b.started) { b.started = true; b.Send("Start"); }
            foreach (var animator in Live<Animator>()) animator.EnterState();
            foreach (var source in Live<AudioSource>())
                if (source.isPlaying) source.time += deltaTime;

            Triggers();
            foreach (var b in Live<MonoBehaviour>()) if (b.started) b.Send("Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && !c.owner.destroyed && c.Ready()) c.MoveNext();
            foreach (var b in Live<MonoBehaviour>()) if (b.started) b.Send("LateUpdate");
        }

        static void Triggers()
        {
            var colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching).ToList()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            // Trigger messages reach only enabled behaviours here, while Unity also sends them to
            // disabled ones, and no Rigidbody is needed on either collider, which Unity requires.
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                foreach (var b in self.gameObject.GetComponents<MonoBehaviour>())
                    if (b.enabled && !b.destroyed && self.gameObject.activeSelf) b.Send(message, other);
        }
    }
}
