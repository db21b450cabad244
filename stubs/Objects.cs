// Stand-in for the engine: objects, components, transforms and scripts (MonoBehaviour), as far as
// the game and its start call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as the engine's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy && !Engine.loading)
            {
                Engine.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            if (c is RectTransform rect)
            {
                // A UI object's transform is a RectTransform.
                components.Remove(transform);
                Transform p = transform.parent;
                transform.SetParent(null);
                rect.SetParent(p);
                rect.position = transform.position;
                transform = rect;
            }
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
            }
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Only a whole-name match counts here, whereas Unity's Find also takes a path through the
        /// hierarchy separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the named method on each of this object's scripts, as a button does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                received |= m.Call(methodName, value == null ? new object[0] : new[] { value });
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.SelfAndDescendants()));
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // The object itself first, then its children.
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive descendants are searched too, whereas Unity by default leaves out components on
        /// inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component =>
            gameObject.SelfAndDescendants().SelectMany(o => o.components.OfType<T>()).ToArray();

        // What a player would see of this component, for the screen; null for nothing.
        internal virtual string Show() => null;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// This returns nothing here, whereas Unity's StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopAllCoroutines() => Engine.StopRoutines(this);

        // Runs a message found by name on the script's class, private ones too; an exception is
        // logged and play goes on, as in the engine.
        internal bool Call(string message, params object[] args)
        {
            var method = Engine.FindMethod(GetType(), message, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(this, args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + GetType().Name + "." + message + ")");
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 forward => rotation * Vector3.forward;

        // A child keeps its own world position; only the hierarchy is kept.
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        internal override string Show() => "at " + anchoredPosition;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
