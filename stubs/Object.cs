// Stand-in for the Unity engine's Object: Unity's null, Destroy and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object obj)
        {
            return obj is null || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Components().OfType<T>().ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject gameObject)
            {
                return (T)(Object)Instantiate(gameObject, null);
            }
            // A component is copied alone and shallowly here; Unity's Instantiate clones the
            // component's whole GameObject and returns the copy's component.
            return (T)original.Duplicate();
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Clone(original, parent, original.transform.localPosition);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored here, while Unity gives the copy that rotation.
            return Clone(original, null, position);
        }

        private static GameObject Clone(GameObject original, Transform parent, Vector3 position)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                PointInside(component, copies);
            }
            copy.transform.localPosition = position;
            if (parent == null)
            {
                Engine.roots.Add(copy);
            }
            else
            {
                copy.transform.SetParent(parent);
            }
            copy.Awaken();
            return copy;
        }

        // Fields that point into the original hierarchy are pointed at the copy.
        private static void PointInside(Component component, Dictionary<Object, Object> copies)
        {
            for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj && copies.TryGetValue(obj, out Object copy))
                    {
                        field.SetValue(component, copy);
                    }
                    else if (value is Object[] array)
                    {
                        array = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] is not null && copies.TryGetValue(array[i], out copy))
                            {
                                array[i] = copy;
                            }
                        }
                        field.SetValue(component, array);
                    }
                }
            }
        }

        internal Object Duplicate()
        {
            return (Object)MemberwiseClone();
        }
    }
}
