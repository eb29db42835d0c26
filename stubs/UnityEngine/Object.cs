// Stand-in for the Unity engine: the base of every engine object, with Unity's null rules,
// Destroy and Instantiate.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void DestroyImmediate(Object obj) { Destroy(obj); }

        /// <summary>
        /// A zero delay destroys at once here, while Unity waits until after the frame's Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t > 0) PlayerLoop.DestroyLater(obj, t);
            else obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            // A component is copied on its own here, while Unity clones its whole GameObject.
            if (go == null) return original.CloneFields();
            GameObject copy = go.CloneTree(null);
            copy.name = go.name + "(Clone)";
            PlayerLoop.Wake(copy);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject;
            if (go == null) return Instantiate(original);
            GameObject copy = (GameObject)Instantiate(go);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        internal Object CloneFields()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }
    }
}
