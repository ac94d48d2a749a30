// Stand-in for UnityEngine (a whole engine, not rebuilt): Object, the base of everything the engine owns,
// with Unity's "a destroyed object equals null" rule, Destroy (end of frame) and Instantiate (a copy of a tree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId = 1;

        string mName = "";
        internal bool mDestroyed;
        internal bool mDestroyQueued;
        readonly int mInstanceId = sNextId++;

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return mName; }
        internal virtual void SetNameInternal(string value) { mName = value ?? ""; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return this == o;
        }

        public override int GetHashCode() { return mInstanceId; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// Destroyed at the end of the current frame (EngineLoop.RunFrame).
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, 0f);
        }

        /// <summary>
        /// Unlike Unity, the object is not moved or marked in any way.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // one scene only: nothing is unloaded
        }

        /// The game instantiates only objects (prefabs and scene objects).
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // A Component passed here fails this cast with an InvalidCastException, whereas Unity
            // copies the component's whole GameObject and returns the matching component of the
            // copy.
            return CloneTree((GameObject)original);
        }

        /// Copies a tree into the scene: new objects, components copied field by field, references inside the
        /// tree pointed at the copies; then Awake/OnEnable on the copies (if the copy is active).
        static GameObject CloneTree(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject root = CloneObject(original.transform, null, map, copies);
            root.SetNameInternal(original.name + "(Clone)");
            foreach (Component c in copies)
            {
                RemapFields(c, map, 0);
            }
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return root;
        }

        static GameObject CloneObject(Transform src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject s = src.gameObject;
            GameObject g = new GameObject(s.name, true);
            g.mActiveSelf = s.mActiveSelf;
            g.mLayer = s.mLayer;
            g.tag = s.tag;
            map[s] = g;
            Transform t = g.transform;
            map[src] = t;
            t.CopyLocalFrom(src);
            if (parent != null) t.AttachInternal(parent);
            foreach (Component c in s.mComponents)
            {
                if (c is Transform) continue;
                // The copy takes every field, including private and non-serialized ones.
                // RemapFields then leaves shared whatever it does not remap, such as dictionaries,
                // delegates and multi-dimensional arrays. Unity copies only serialized fields and
                // leaves the others at their constructed values.
                Component copy = (Component)c.MemberwiseClone();
                copy.ResetForCopy(g);
                g.mComponents.Add(copy);
                map[c] = copy;
                copies.Add(copy);
                EngineLoop.RegisterComponent(copy);
            }
            foreach (Transform child in src.mChildren)
            {
                CloneObject(child, t, map, copies);
            }
            return g;
        }

        static readonly MethodInfo sClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void RemapFields(object c, Dictionary<Object, Object> map, int depth)
        {
            for (Type type = c.GetType(); type != null && !IsEngineBase(type) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(c);
                    // A null reference stays null in the copy, whereas Unity's serializer gives a
                    // null field of a [Serializable] class type a fresh instance.
                    if (v == null) continue;
                    object nv = RemapValue(v, map, depth);
                    if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
                }
            }
        }

        /// Like Unity's copy of serialized data: references into the copied tree go to the copies; arrays, lists
        /// and [Serializable] plain classes are copied by value; anything else is shared.
        static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
        {
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : v;
            }
            if (depth > 8) return v;
            Array arr = v as Array;
            if (arr != null && arr.Rank == 1)
            {
                Array copy = (Array)arr.Clone();
                if (copy.GetType().GetElementType().IsPrimitive) return copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    object e = copy.GetValue(i);
                    if (e != null) copy.SetValue(RemapValue(e, map, depth + 1), i);
                }
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in src) copy.Add(e == null ? null : RemapValue(e, map, depth + 1));
                return copy;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = sClone.Invoke(v, null);
                RemapFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return mGameObject != null ? mGameObject.transform : null; } }

        internal override string GetNameInternal() { return mGameObject != null ? mGameObject.name : base.GetNameInternal(); }

        internal override void SetNameInternal(string value)
        {
            if (mGameObject != null) mGameObject.name = value;
            else base.SetNameInternal(value);
        }

        /// Hooks for engine components that react to their object becoming active or inactive.
        internal virtual void OnObjectActivated()
        {
        }

        internal virtual void OnObjectDeactivated()
        {
        }

        internal virtual void ResetForCopy(GameObject owner)
        {
            mGameObject = owner;
            mDestroyed = false;
            mDestroyQueued = false;
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, null, options); }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }

        internal virtual void OnEnabledChanged()
        {
        }
    }
}
