// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): plain and deterministic, driven by Engine's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static GameObject Instantiate(GameObject original, Transform parent = null) { return Engine.Clone(original, parent); }
        /// <summary>
        /// Only a GameObject can be passed here, and a component throws an invalid cast; Unity's
        /// Destroy also removes components.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy((GameObject)obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.kept.Add((GameObject)target); }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.All())
                if (go.activeInHierarchy && go.GetComponent<T>() is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", bool rect = false)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }
        public void StartCoroutine(string methodName, object value)
        {
            var method = Engine.Method(GetType(), methodName);
            Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, null, routine); }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(r => r.owner == this && r.name == methodName); }
        public void Invoke(string methodName, float time) { Engine.Later(this, methodName, time); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        Vector3 localAngles;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Adds the parent's position but not its rotation or scale, which Unity applies to a
            // child's world position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Angles add up along the parents and read back in 0..360, as Unity reports them.
        Vector3 worldAngles => parent == null ? localAngles : parent.worldAngles + localAngles;
        public Vector3 eulerAngles
        {
            get { return Wrap(worldAngles); }
            set { localAngles = parent == null ? value : value - parent.worldAngles; }
        }
        public Vector3 localEulerAngles
        {
            get { return Wrap(localAngles); }
            set { localAngles = value; }
        }
        static Vector3 Wrap(Vector3 v) { return new Vector3(Mathf.Repeat(v.x, 360), Mathf.Repeat(v.y, 360), Mathf.Repeat(v.z, 360)); }

        public Vector3 forward
        {
            get
            {
                var a = eulerAngles * Mathf.Deg2Rad;
                return new Vector3(Mathf.Sin(a.y) * Mathf.Cos(a.x), -Mathf.Sin(a.x), Mathf.Cos(a.y) * Mathf.Cos(a.x));
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        // Keeps the world position and angles, as Unity does by default.
        public void SetParent(Transform newParent)
        {
            var pos = position;
            var angles = worldAngles;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            bool was = gameObject.activeInHierarchy;
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
            position = pos;
            eulerAngles = angles;
            if (was != gameObject.activeInHierarchy) Engine.Activate(gameObject, !was);
        }

        internal void SetParentRaw(Transform p) { parentTransform = p; }

        public Transform Find(string n)
        {
            // Matches direct children by exact name only; Unity's Find also follows a
            // slash-separated path.
            foreach (var child in children) if (child.gameObject.name == n) return child;
            return null;
        }

        public void Rotate(float x, float y, float z) { localAngles += new Vector3(x, y, z); }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public class RectTransform : Transform { }
}
