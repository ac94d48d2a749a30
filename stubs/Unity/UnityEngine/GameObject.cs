// Stand-in for UnityEngine (a whole engine, not rebuilt): GameObject — name, active flags, layer, components,
// GameObject.Find with Unity's path rule, SendMessage by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal int mLayer;
        internal bool mInScene;
        Transform mTransform;

        public string tag = "Untagged";

        /// A new object is a root of the scene.
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            SetNameInternal(name);
            mInScene = inScene;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (inScene) EngineLoop.RegisterObject(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return mTransform; } }

        public int layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf) return false;
                Transform p = mTransform.mParent;
                return p == null || p.mGameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            bool now = activeInHierarchy;
            if (!mInScene || was == now) return;
            if (now) EngineLoop.Activate(this);
            else EngineLoop.Deactivate(this);
        }

        // ---- components ----

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        /// Unity 4: only components on active objects are found (this object first, then depth first).
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                T r = child.mGameObject.GetComponentInChildren<T>();
                if (r != null) return r;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.mComponents)
            {
                if (c is T) list.Add((T)(object)c);
            }
            foreach (Transform child in g.mTransform.mChildren)
            {
                CollectInChildren(child.mGameObject, includeInactive, list);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// Unity 4 form: the class by its name (global namespace first).
        public Component AddComponent(string className)
        {
            Type t = EngineLoop.FindType(className);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
            {
                Debug.LogError("AddComponent: script '" + className + "' can not be found");
                return null;
            }
            return AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return mTransform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (mInScene)
            {
                EngineLoop.RegisterComponent(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && activeInHierarchy) mb.ActivateInternal();
            }
            return c;
        }

        // ---- messages ----

        /// A missing receiver is silent unless the caller asks for SendMessageOptions.RequireReceiver.
        public void SendMessage(string methodName, object value)
        {
            // Here the two-argument SendMessage defaults to
            // SendMessageOptions.DontRequireReceiver, so a message that no script handles passes
            // silently. Unity defaults this overload to RequireReceiver and logs "SendMessage ...
            // has no receiver!" when nothing receives it.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.mDestroyed) continue;
                if (Messages.Send(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }


        // ---- finding ----

        /// Unity's rule: the first part names an active scene object anywhere (roots first, then depth first),
        /// the rest of the path goes down by child names; only active objects are found.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject r in EngineLoop.SceneRoots)
            {
                if (r.mActiveSelf) roots.Add(r);
            }
            List<GameObject> candidates = new List<GameObject>();
            foreach (GameObject r in roots)
            {
                if (r.name == parts[0]) candidates.Add(r);
            }
            if (!rooted)
            {
                foreach (GameObject r in roots)
                {
                    CollectNamed(r.transform, parts[0], candidates);
                }
            }
            foreach (GameObject c in candidates)
            {
                GameObject g = c;
                for (int i = 1; i < parts.Length && g != null; i++)
                {
                    GameObject next = null;
                    foreach (Transform child in g.mTransform.mChildren)
                    {
                        if (child.mGameObject.mActiveSelf && child.name == parts[i])
                        {
                            next = child.mGameObject;
                            break;
                        }
                    }
                    g = next;
                }
                if (g != null) return g;
            }
            return null;
        }

        static void CollectNamed(Transform t, string name, List<GameObject> list)
        {
            foreach (Transform child in t.mChildren)
            {
                if (!child.mGameObject.mActiveSelf || child.mGameObject.mDestroyed) continue;
                if (child.name == name) list.Add(child.mGameObject);
                CollectNamed(child, name, list);
            }
        }
    }

    /// Unity's message methods, found by name at any access level, most-derived first.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> sCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> sAll = new Dictionary<(Type, string), MethodInfo[]>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// The most-derived method of that name with no parameter (or one, for messages that take one).
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (sCache.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters)
                    {
                        if (m == null || mi.GetParameters().Length == 0) m = mi;
                    }
                }
                if (m != null) break;
            }
            sCache[(type, name)] = m;
            return m;
        }

        static MethodInfo[] FindAll(Type type, string name)
        {
            MethodInfo[] arr;
            if (sAll.TryGetValue((type, name), out arr)) return arr;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) list.Add(mi);
                }
                if (list.Count > 0) break;
            }
            arr = list.ToArray();
            sAll[(type, name)] = arr;
            return arr;
        }

        /// Calls a message method if the behaviour has one; true if it had one.
        internal static bool Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            return true;
        }

        /// SendMessage: a method of that name with one parameter that takes the value, else one with none.
        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo[] ms = FindAll(mb.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo with = null;
            MethodInfo without = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) without = without ?? m;
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) with = with ?? m;
            }
            if (value != null && with != null) Invoke(mb, with, new object[] { value });
            else if (without != null) Invoke(mb, without, null);
            else if (with != null) Invoke(mb, with, new object[] { value });
            else
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
            }
            return true;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
