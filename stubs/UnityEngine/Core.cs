// Stand-in for the Unity engine, not Unity itself: the object model, the messages and the frame
// loop that the game's scripts rely on. No physics, rendering or editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

        /// <summary>
        /// Destroys at once and calls no OnDisable or OnDestroy, unlike Unity, which waits until
        /// the end of the frame and calls them.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
            {
                return;
            }
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                (obj as Component)?.gameObject.components.Remove((Component)obj);
                return;
            }
            Host.objects.Remove(gameObject);
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>Calls Awake, then OnEnable when the object is active.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                // Awake runs even when the object is inactive, unlike Unity, which delays Awake
                // until the object is first activated.
                behaviour.Call("Awake");
                if (activeInHierarchy)
                {
                    behaviour.Call("OnEnable");
                }
            }
            return component;
        }

        /// <summary>OnEnable runs on what becomes active; coroutines stop on what becomes inactive.</summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                HierarchyChanged(value);
            }
        }

        void HierarchyChanged(bool active)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    behaviour.Call("OnEnable");
                }
                else
                {
                    // Only coroutines stop here; no OnDisable is called, unlike Unity.
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf).ToList())
            {
                child.gameObject.HierarchyChanged(active);
            }
        }

        /// <summary>Calls the method of that name on every script of the object, as physics and UI do.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A script without the method is skipped, and when nothing receives the message
            // nothing is logged, unlike Unity's default, which logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(obj => obj.activeInHierarchy && obj.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>A coroutine waiting to resume, or an Invoke waiting to run.</summary>
        class Pending
        {
            public IEnumerator routine;
            public string invoke;
            public float time;
            public int frame;
        }

        readonly List<Pending> pending = new List<Pending>();
        internal bool started;

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(this, args);
        }

        /// <summary>Runs the coroutine to its first yield at once.</summary>
        public void StartCoroutine(string methodName)
        {
            Resume(new Pending { routine = (IEnumerator)Call(methodName) });
        }

        public void StopAllCoroutines()
        {
            pending.RemoveAll(p => p.routine != null);
        }

        public void Invoke(string methodName, float time)
        {
            Wait(new Pending { invoke = methodName }, time);
        }

        void Resume(Pending p)
        {
            if (p.routine.MoveNext())
            {
                WaitForSeconds wait = p.routine.Current as WaitForSeconds;
                // Any yield other than WaitForSeconds, a WWW included, resumes on the next frame;
                // Unity waits for a WWW to finish downloading, and here it has already finished.
                Wait(p, wait == null ? 0f : wait.seconds);
            }
        }

        void Wait(Pending p, float seconds)
        {
            p.time = Time.time + seconds;
            p.frame = Time.frameCount + 1;
            pending.Add(p);
        }

        internal void RunDue()
        {
            foreach (Pending p in pending.ToList())
            {
                if (pending.Contains(p) && Time.frameCount >= p.frame && Time.time >= p.time)
                {
                    pending.Remove(p);
                    if (p.invoke != null)
                    {
                        Call(p.invoke);
                    }
                    else
                    {
                        Resume(p);
                    }
                }
            }
        }
    }

    /// <summary>The host's part: the scene's objects and the frame loop.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>One frame: Start before a script's first Update, then Update, due Invokes and coroutines.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Behaviours().Where(Running))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && Running(b)))
            {
                behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b))
            {
                behaviour.RunDue();
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 64f)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
            {
                Frame(deltaTime);
            }
        }

        public static void Clear()
        {
            objects.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
        }

        static bool Running(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
    }
}
