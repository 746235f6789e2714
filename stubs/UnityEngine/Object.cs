// Stand-in for Unity's UnityEngine.Object: name, Destroy at the end of the frame, DontDestroyOnLoad, Instantiate, FindObjectOfType and the "fake null" of destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = --lastId;
        string objectName = "";
        internal bool destroyed;

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// Reading or setting name works here even on a destroyed object, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public string name
        {
            get { return this is Component c && (object)c.gameObject != null ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && (object)c.gameObject != null)
                {
                    c.gameObject.name = value;
                }
                objectName = value;
            }
        }


        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = --lastId;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
            {
                Engine.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)g == null)
            {
                return;
            }
            if (g.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Serializer.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Serializer.Clone(original, parent);

        public static T FindObjectOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
