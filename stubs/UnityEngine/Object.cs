// Stand-in for the Unity engine: objects, components and behaviours of the loaded scene, with only
// the members the game's scripts call. No rendering, physics, animation playback or sound output.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component keeps its own name, null unless set, where in Unity a component's name is
        /// its GameObject's name.
        /// </summary>
        public string name { get; set; }
        internal bool destroyed;

        // Clones the object and its children with their field values, references to the original's
        // parts pointing at the clone's parts, places it in the scene and wakes it.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.Clone(null, map);
            foreach (Component part in map.Values.OfType<Component>())
                part.Remap(map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // During a scene build the clone is woken later with the rest of the scene, not here
            // as Unity would do.
            if (!EngineHost.building)
                clone.Wake();
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found)
                    return found;
            return null;
        }

        /// <summary>
        /// Takes effect at once, taking the object out of the scene in mid-frame; Unity defers
        /// destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (GameObject part in go.Subtree())
                {
                    part.destroyed = true;
                    EngineHost.objects.Remove(part);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && !EngineHost.building)
                Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Subtree())
                if (go.activeInHierarchy && go.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { owner = this };
            components.Add(component);
            if (!EngineHost.building)
                Wake();
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineHost.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Subtree())
                    yield return go;
        }

        // Awake, once per behaviour, on the active objects of this part of the scene.
        internal void Wake()
        {
            foreach (GameObject go in Subtree().ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                        if (!behaviour.awoken)
                        {
                            behaviour.awoken = true;
                            EngineHost.Call(behaviour, "Awake");
                        }
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { tag = tag, active = active };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            clone.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
            {
                Component copy = component.Copy();
                copy.owner = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        // How the host delivers what the engine would: animation events and physics hits.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in owner.components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
                received = true;
            }
            // A message nobody receives throws MissingMethodException, where Unity only logs an
            // error.
            if (!received)
                throw new System.MissingMethodException("SendMessage " + methodName + " has no receiver!");
        }

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return copy;
        }

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (System.Type type = GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object value && map.TryGetValue(value, out Object part))
                        field.SetValue(this, part);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain world position: moving or reparenting a parent leaves its children where they
        /// are, unlike Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
