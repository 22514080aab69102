// Stand-in for the Unity engine: objects, components and behaviours as the game's scripts call them,
// with lifecycle calls found by name and coroutines and repeats on scaled time. Not the engine's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is plain reference equality, so a destroyed object does not compare equal to
    /// null, unlike Unity, whose == does.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    copy.Add(component.Clone());
                }
            }
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            GameObject.destroying.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool live
        {
            get { return active && scene.Contains(this); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Broadcast(value ? "OnEnable" : "OnDisable");
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                // In this stub Awake runs even on an inactive object, while Unity waits until the
                // object is first active.
                behaviour.Call("Awake");
                if (active)
                {
                    behaviour.Call("OnEnable");
                }
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.Method(methodName) != null)
                {
                    behaviour.Call(methodName, value);
                    received = true;
                }
            }
            if (!received)
            {
                // A missing receiver is only written to standard output here; Unity logs it as an
                // error.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal MonoBehaviour[] Behaviours()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }

        void Broadcast(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Call(method);
            }
        }

        internal void Remove()
        {
            if (scene.Remove(this) && active)
            {
                Broadcast("OnDisable");
            }
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.active && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array in this stub, unlike Unity, which throws.
            return scene.Where(g => g.active && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return gameObject.rigidbody; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public Vector3 eulerAngles
        {
            get { return rotation.angles; }
        }

        public Vector3 forward
        {
            get
            {
                double x = eulerAngles.x * System.Math.PI / 180;
                double y = eulerAngles.y * System.Math.PI / 180;
                return new Vector3((float)(System.Math.Sin(y) * System.Math.Cos(x)), (float)-System.Math.Sin(x),
                                   (float)(System.Math.Cos(y) * System.Math.Cos(x)));
            }
        }

        // Objects have no parents here, so each is its own root.
        public Transform root
        {
            get { return this; }
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity is only stored and nothing moves the position, unlike Unity's physics.
        /// </summary>
        public Vector3 velocity;

        // One physics step of 0.02 seconds on a unit mass.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * 0.02f;
        }
    }

    /// <summary>
    /// No overlaps are tested here, so OnTriggerEnter comes only from SendMessage; Unity's physics
    /// raises it by itself.
    /// </summary>
    public class Collider : Component
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        class Timer
        {
            public IEnumerator routine;
            public string method;
            public float rate;
            public double due;
        }

        List<Timer> timers = new List<Timer>();
        internal bool started;

        internal MethodInfo Method(string name)
        {
            return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal object Call(string name, object arg = null)
        {
            MethodInfo method = Method(name);
            if (method == null)
            {
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { arg };
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Call(methodName));
        }

        // Runs to the first yield at once.
        public void StartCoroutine(IEnumerator routine)
        {
            Timer timer = new Timer();
            timer.routine = routine;
            Resume(timer);
        }

        public void StopAllCoroutines()
        {
            timers.RemoveAll(t => t.routine != null);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Timer timer = new Timer();
            timer.method = methodName;
            timer.rate = repeatRate;
            timer.due = Time.now + time;
            timers.Add(timer);
        }

        void Resume(Timer timer)
        {
            timers.Remove(timer);
            if (timer.routine.MoveNext())
            {
                WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
                timer.due = Time.now + (wait == null ? 0 : wait.seconds);
                timers.Add(timer);
            }
        }

        // Steps each coroutine and repeat that is due; a repeat rate of 0 repeats once a frame.
        internal void Tick()
        {
            foreach (Timer timer in timers.ToArray())
            {
                // A coroutine on an inactive object is held and resumes when the object is active
                // again, unlike Unity, which stops it on deactivation.
                if (Time.now < timer.due - 1e-6 || !timers.Contains(timer) || !gameObject.live)
                {
                    continue;
                }
                if (timer.routine != null)
                {
                    Resume(timer);
                }
                else
                {
                    Call(timer.method);
                    timer.due = timer.rate > 0 ? timer.due + timer.rate : Time.now;
                }
            }
        }
    }
}
