// Stand-in for the Unity engine's core (UnityEngine): objects, components, the transform hierarchy,
// coroutines on a simulated clock, the console log, and the loop that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>Simulated seconds since the loop began.</summary>
        public static float time { get; internal set; }
    }

#pragma warning disable CS0660, CS0661 // as in the engine, == also finds destroyed objects null
    public class Object
    {
        private bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, null) || a.destroyed ? ReferenceEquals(b, null) || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => obj.destroyed = true;

        /// <summary>Clones the original's GameObject with its components, named "Name(Clone)".</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)");
            for (int i = 1; i < source.components.Count; i++)
                clone.Attach((Component)source.components[i].MemberwiseClone());
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) EngineLoop.unstarted.Add(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform m_Parent;

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent { get => m_Parent; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            m_Parent = parent;
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield; the loop resumes it after.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutine.Resume();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private int yieldFrame;
        private float resumeTime;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>Over after a later frame than the yield, once a wait's seconds have passed or an awaited coroutine has ended.</summary>
        internal bool Ready => EngineLoop.frame > yieldFrame && Time.time >= resumeTime && !(routine.Current is Coroutine awaited && !awaited.done);

        internal void Resume()
        {
            EngineLoop.running.Remove(this);
            done = !routine.MoveNext();
            if (done) return;
            yieldFrame = EngineLoop.frame;
            resumeTime = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            EngineLoop.running.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Animator : Component { }

    public class ScriptableObject : Object { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspectorAttribute : Attribute { }

    /// <summary>
    /// The engine's loop, which the host runs: each new MonoBehaviour's Start once, then frame by
    /// frame the simulated clock and every coroutine whose wait is over.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Simulated seconds a frame.</summary>
        public static float FrameStep = 0.02f;

        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static int frame;

        /// <summary>Runs the given simulated seconds of frames, after the Starts that are due.</summary>
        public static void Run(float seconds)
        {
            CallStarts();
            for (int n = (int)MathF.Round(seconds / FrameStep); n > 0; n--)
            {
                Time.time = ++frame * FrameStep;
                CallStarts();
                foreach (Coroutine coroutine in running.ToArray())
                    if (coroutine.Ready) coroutine.Resume();
            }
        }

        /// <summary>Forgets every behaviour and coroutine and sets the clock back to zero.</summary>
        public static void Reset()
        {
            unstarted.Clear();
            running.Clear();
            frame = 0;
            Time.time = 0f;
        }

        private static void CallStarts()
        {
            while (unstarted.Count > 0)
            {
                MonoBehaviour behaviour = unstarted[0];
                unstarted.RemoveAt(0);
                // Found by name, as the engine does, so a private Start is called too.
                behaviour.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
            }
        }
    }
}
