// Stand-in for the Unity engine: objects, components, behaviours and the 2D transform hierarchy.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of everything the engine keeps; a destroyed object is false and equals null.</summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = a, aliveB = b;
            return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Removes an object, with its children, or a component at once.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>Copies an object, with its components and children, into the scene.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy(original.name + "(Clone)", null);
            EngineLoop.NotifyTree(copy);
            return copy;
        }

        /// <summary>Keeps the object of a component, or the object itself, through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        /// <summary>Every component of type T on an active object of the scene.</summary>
        public static T[] FindObjectsOfType<T>() => GameObject.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        /// <summary>The objects of the scene, in creation order; prefabs are not in it.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private readonly bool inScene;

        public int layer;

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene)
            {
                scene.Add(this);
            }
            transform = AddComponent<Transform>();
        }

        /// <summary>An object kept out of the scene, to be copied with Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public bool activeInHierarchy => inScene && !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                EngineLoop.NotifyTree(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Notify(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>The components of this object and of its children, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>Calls the method of that name, public or private, on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                EngineLoop.Send(script, methodName, value);
            }
        }

        /// <summary>Finds an active object by name, or by a path such as "level/ground_tiles".</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            return scene.FirstOrDefault(go => go.activeInHierarchy && go.Matches(parts, parts.Length - 1));
        }

        private bool Matches(string[] parts, int index) =>
            name == parts[index] && (index == 0 || transform.parent != null && transform.parent.gameObject.Matches(parts, index - 1));

        internal void DestroyTree()
        {
            destroyed = true;
            components.ForEach(component => component.destroyed = true);
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            transform.parent = null;
            scene.Remove(this);
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            GameObject copy = new GameObject(copyName) { layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.components.AddRange(components.Where(component => !(component is Transform)).Select(component => component.CopyTo(copy)));
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(child.name, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, notified;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = copy.notified = false;
            return copy;
        }
    }

    /// <summary>A component that can be switched on and off; OnEnable and OnDisable follow it.</summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                EngineLoop.Notify(this);
            }
        }

        internal bool IsActiveAndEnabled => !destroyed && isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, and on from there as its waits end.</summary>
        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
    }

    /// <summary>A 2D transform: position and z rotation, with parent and children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        private float angle => localRotation.angle + (parent == null ? 0 : parent.angle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        /// <summary>Only z is used, always within 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, (angle % 360 + 360) % 360);
            set => localRotation.angle = value.z - (parent == null ? 0 : parent.angle);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The direct child of that name, active or not.</summary>
        public Transform FindChild(string name) => children.FirstOrDefault(child => child.name == name);

        public bool IsChildOf(Transform ancestor) => ReferenceEquals(this, ancestor) || parent != null && parent.IsChildOf(ancestor);

        public Vector3 TransformPoint(Vector3 point) => position + Rotate(point, angle);

        public Vector3 InverseTransformPoint(Vector3 point) => Rotate(point - position, -angle);

        public Vector3 InverseTransformDirection(Vector3 direction) => Rotate(direction, -angle);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        private static Vector3 Rotate(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(radians) - v.y * Math.Sin(radians)), (float)(v.x * Math.Sin(radians) + v.y * Math.Cos(radians)), v.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
