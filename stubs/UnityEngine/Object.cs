// Stand-in for the game engine's object model (UnityEngine): objects, components, transforms and
// behaviours, as the project's scripts and the example's scenes use them. It is not the engine:
// no rendering, no real physics. Host.cs runs the frames and calls the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Host.Copy(source);
            copy.transform.position = position;
            // The rotation argument is ignored and the copy starts at zero angles. Unity applies
            // the rotation.
            copy.transform.eulerAngles = Vector3.zero;
            Host.Wake(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj as GameObject ?? ((Component)obj).gameObject);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).transform.Root.gameObject.keep = true;

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal bool prefab, keep;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        /// <summary>As in the engine: the listed component types are added; RectTransform replaces the Transform.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
            foreach (Type t in componentTypes.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            List<Behaviour> wasLive = GetComponentsInChildren<Behaviour>().Where(b => b.Live).ToList();
            active = value;
            foreach (Behaviour b in wasLive.Where(b => !b.Live))
                Host.Send(b, "OnDisable");
            if (value)
                Host.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>The first active object of the loaded scene with this name, or null.</summary>
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        internal bool Live => awoken && isEnabled && !destroyed && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool wasLive = Live;
                isEnabled = value;
                if (wasLive && !Live)
                    Host.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then one step a frame; it ends with its object.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Host.coroutines.Add((this, routine));
        }
    }

    /// <summary>Position is the parent's position plus localPosition; rotation is kept as Euler angles only.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps localPosition.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity's parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        public Vector3 up
        {
            get
            {
                float z = eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(-Mathf.Sin(z), Mathf.Cos(z), 0f);
            }
        }

        /// <summary>Moves in the object's own space, turned by its z rotation as up is.</summary>
        public void Translate(Vector3 translation)
        {
            Vector3 u = up;
            position += translation.x * new Vector3(u.y, -u.x, 0f) + translation.y * u + new Vector3(0f, 0f, translation.z);
        }

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
    }
}
