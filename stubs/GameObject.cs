// Stand-in for the Unity engine's GameObject: components, activity and the hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Neither direction sends OnEnable or OnDisable here, unlike Unity. Activating only
            // wakes components that have not yet had Awake.
            Awaken();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            Awaken();
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return activeInHierarchy ? Search<T>() : default;
        }

        private T Search<T>()
        {
            if (!activeSelf)
            {
                return default;
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.Search<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        // Sends Awake to the components of active objects that have not had it, once the
        // hierarchy is in the scene.
        internal void Awaken()
        {
            if (!activeInHierarchy || !Engine.roots.Contains(transform.root.gameObject))
            {
                return;
            }
            foreach (Component component in components.ToArray())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Engine.Send(component, "Awake");
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Awaken();
            }
        }

        internal void Collect(List<Component> list)
        {
            if (activeSelf)
            {
                list.AddRange(components);
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(list);
                }
            }
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Skip(1))
            {
                var clone = (Component)component.Duplicate();
                copies[component] = clone;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Component component in components)
            {
                component.Kill();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Kill();
            }
            transform.parent?.children.Remove(transform);
            Engine.roots.Remove(this);
        }
    }
}
