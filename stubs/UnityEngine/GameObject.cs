// Stand-in for Unity's UnityEngine.GameObject: components, tag, layer, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    UseRectTransform();
                }
                return componentType.IsInstanceOfType(transform) ? transform : null;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Serializer.SetDefaults(c, 0);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        // The Transform becomes a RectTransform, keeping its place, values and children.
        void UseRectTransform()
        {
            Transform old = transform;
            RectTransform r = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.gameObject = this;
            r.parentTransform = old.parentTransform;
            r.children.AddRange(old.children);
            foreach (Transform child in r.children)
            {
                child.parentTransform = r;
            }
            if (r.parentTransform != null)
            {
                List<Transform> siblings = r.parentTransform.children;
                siblings[siblings.IndexOf(old)] = r;
            }
            components[components.IndexOf(old)] = r;
            transform = r;
            old.destroyed = true;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// Inactive objects are searched too, where Unity's GetComponentInParent skips components
        /// on inactive GameObjects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            T c = GetComponent<T>();
            return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                {
                    if (Engine.Method(m.GetType(), methodName) != null)
                    {
                        received = true;
                        m.Call(methodName, value);
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A name, or a path "A/B" from an object named A; active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject g in Engine.objects)
            {
                if (!g.activeInHierarchy || g.name != parts[0] || (name.StartsWith("/") && g.transform.parent != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return g;
                }
                Transform t = g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
