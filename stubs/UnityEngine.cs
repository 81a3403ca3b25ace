// Stand-in for the Unity engine, which no registry serves and which is not rebuilt here.
// It holds the members that src/ uses, each doing its work in memory, and StandInEngine.RunFrame,
// the engine's own loop that the example and the tests drive. No physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = StandInEngine.Clone(original, parent);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(original.activeSelf);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            StandInEngine.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandInEngine.components.Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object obj && this == obj;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            StandInEngine.objects.Add(this);
            transform = (Transform)Attach(new Transform());
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (activeInHierarchy != wasActive)
            {
                StandInEngine.Propagate(this, !wasActive);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(require.requiredComponent.IsInstanceOfType))
                {
                    AddComponent(require.requiredComponent);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            // As the serializer does, every public UnityEvent left null gets an empty event.
            foreach (FieldInfo field in type.GetFields().Where(f => f.FieldType == typeof(UnityEvent)))
            {
                field.SetValue(component, field.GetValue(component) ?? new UnityEvent());
            }
            return Attach(component);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            StandInEngine.components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Activate();
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // A name that no behaviour has is silently ignored here, while Unity's default
            // SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Only the plain name is compared, so a path with "/" finds nothing here, unlike
            // Unity's Find, which follows such paths down the hierarchy.
            return StandInEngine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return StandInEngine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => InChildren<T>(gameObject).ToArray();

        static IEnumerable<T> InChildren<T>(GameObject parent)
        {
            return parent.activeInHierarchy
                ? parent.components.OfType<T>().Concat(parent.transform.children.SelectMany(c => InChildren<T>(c.gameObject)))
                : Enumerable.Empty<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value && this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                {
                    behaviour.Call(value ? "OnEnable" : "OnDisable");
                }
                isEnabled = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            StandInEngine.invokes.Add((this, methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            StandInEngine.invokes.RemoveAll(i => i.owner == this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object, while Unity refuses to start a
            // coroutine there and logs an error.
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
            {
                StandInEngine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled)
            {
                Call("OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (awoken && enabled)
            {
                Call("OnDisable");
            }
            StandInEngine.coroutines.RemoveAll(c => c.owner == this);
        }

        // Finds the method by name, private ones included, as Unity's messages do.
        internal void Call(string methodName, object value = null)
        {
            // The first method whose parameter count fits is taken. Because exceptions are not
            // wrapped, a throwing script stops the whole frame, whereas Unity logs the exception
            // and goes on with the next script.
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
        internal int resumeFrame;

        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            // Any yielded value other than WaitForSeconds counts as one frame, so a yielded
            // Coroutine is not waited for as Unity would wait.
            resumeTime = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            resumeFrame = StandInEngine.frameCount + 1;
            return true;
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

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            // Unity's Transform also applies localScale; this stub has no scale, so a child's
            // offset is only rotated and moved.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public Transform GetChild(int index) => children[index];

        public int childCount => children.Count;
    }

    /// <summary>
    /// The engine's own part, which no script calls: the example and the tests run frames with it.
    /// </summary>
    public static class StandInEngine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        internal static int frameCount;

        /// <summary>
        /// One frame of the given seconds: Start for new components, Update, due Invokes and
        /// coroutines, LateUpdate, then due Destroys.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // FixedUpdate is never called in these frames, while Unity calls it on its fixed
            // physics step.
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                // A Start that returns IEnumerator is only called and its enumerator dropped, so
                // its body never runs; Unity runs such a Start as a coroutine.
                behaviour.Call("Start");
            }
            behaviours.Where(b => b.started && Runs(b)).ToList().ForEach(b => b.Call("Update"));
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                if (invokes.Remove(invoke) && invoke.owner)
                {
                    invoke.owner.Call(invoke.methodName);
                }
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.resumeFrame <= frameCount && c.resumeTime <= Time.time).ToList())
            {
                if (coroutines.Remove(coroutine) && coroutine.owner && coroutine.Step())
                {
                    coroutines.Add(coroutine);
                }
            }
            behaviours.Where(b => b.started && Runs(b)).ToList().ForEach(b => b.Call("LateUpdate"));
            foreach (var destroy in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static void Propagate(GameObject gameObject, bool nowActive)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive)
                {
                    behaviour.Activate();
                }
                else
                {
                    behaviour.Deactivate();
                }
            }
            foreach (Transform child in gameObject.transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                Propagate(child.gameObject, nowActive);
            }
        }

        // Builds the copy inactive; Instantiate then gives it the original's active state.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag, active = false };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, clone.transform).active = child.gameObject.activeSelf;
            }
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            // References are copied as they are, so a field that points into the
                            // original's hierarchy still points there, while Unity points it at
                            // the matching part of the copy.
                            field.SetValue(copy, field.GetValue(component));
                        }
                    }
                }
                clone.Attach(copy);
            }
            return clone;
        }

        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    Propagate(gameObject, false);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                Forget(gameObject);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
                {
                    behaviour.Deactivate();
                }
                component.gameObject.components.Remove(component);
                components.Remove(component);
                component.destroyed = true;
            }
        }

        static void Forget(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    behaviour.Call("OnDestroy");
                }
                component.destroyed = true;
                components.Remove(component);
            }
            gameObject.transform.children.ForEach(c => Forget(c.gameObject));
        }

        // A scene load: every object of the old scene goes, with its pending calls.
        internal static void Unload()
        {
            // Every root object is forgotten with its children; Unity keeps objects marked with
            // DontDestroyOnLoad, which this stub does not offer.
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Forget);
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        readonly System.Numerics.Quaternion value;

        Quaternion(System.Numerics.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(System.Numerics.Quaternion.Lerp(a.value, b.value, Math.Clamp(t, 0f, 1f)));
        }

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(System.Numerics.Quaternion.Inverse(rotation.value));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                System.Numerics.Quaternion q = value;
                double x = Math.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1f, 1f));
                double y = Math.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                double z = Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(double radians) => (float)((radians * Mathf.Rad2Deg + 360) % 360);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Scripts can't read Time.time here because it is internal, unlike Unity, where it is
        /// public.
        /// </summary>
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for one run, while Unity's PlayerPrefs are saved and kept
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type requiredComponent;

        public RequireComponent(Type requiredComponent)
        {
            this.requiredComponent = requiredComponent;
        }
    }
}
