// Stand-in for UnityEngine (a whole engine, not rebuilt): the frame loop that Unity's player runs. Not part of
// Unity's API: the player and the tests drive the scene through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// Unscaled seconds per frame.
        public static float FrameTime = 1f / 30f;

        /// Set by Application.Quit().
        public static bool QuitRequested;

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        /// The scene's root objects, in creation order.
        public static IEnumerable<GameObject> SceneRoots
        {
            get
            {
                foreach (GameObject g in sObjects.ToArray())
                {
                    if (!g.mDestroyed && g.transform.mParent == null) yield return g;
                }
            }
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject g in sObjects.ToArray())
            {
                if (!g.mDestroyed) yield return g;
            }
        }

        /// One frame: time, Start, Update, coroutines and invokes, OnGUI, then the destroy queue.
        public static void RunFrame()
        {
            Time.frameCount = Time.frameCount + 1;
            // Each frame advances game time by the fixed FrameTime scaled by timeScale, unlike
            // Unity, where deltaTime follows the measured length of the frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time = Time.time + Time.deltaTime;
            Input.BeginFrame();

            MonoBehaviour[] list = sBehaviours.ToArray();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.mStartCalled && IsLive(mb))
                {
                    mb.mStartCalled = true;
                    Messages.Call(mb, "Start");
                }
            }
            // Only Start, Update and OnGUI reach behaviours here; unlike Unity's player loop, no
            // FixedUpdate or LateUpdate is sent.
            foreach (MonoBehaviour mb in list)
            {
                if (mb.mStartCalled && IsLive(mb)) Messages.Call(mb, "Update");
            }
            // while a request is on the way, the frame keeps real time (the request may end sooner)
            WWW.WaitInFlight((int)(FrameTime * 1000));
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.mOwner.mDestroyed) c.Stop();
                else if (c.IsReady()) c.Step();
            }
            sCoroutines.RemoveAll(c => c.mDone);
            RunInvokes();
            Animator.RunEvents();
            // OnGUI is sent once per frame, whereas Unity sends it once for each GUI event, so at
            // least twice a frame (layout and repaint).
            foreach (MonoBehaviour mb in list)
            {
                if (mb.mStartCalled && IsLive(mb)) Messages.Call(mb, "OnGUI");
            }
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        /// Frames until that many unscaled seconds have passed.
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) RunFrame();
        }

        /// OnApplicationPause(paused) to every active behaviour.
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (IsLive(mb)) Messages.Send(mb, "OnApplicationPause", paused);
            }
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.mDestroyed && mb.enabled && mb.mGameObject != null && mb.mGameObject.activeInHierarchy;
        }

        // ---- scene registry ----

        internal static void RegisterObject(GameObject g)
        {
            sObjects.Add(g);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) sBehaviours.Add(mb);
        }

        /// Awake/OnEnable down a tree that has just become active in the hierarchy.
        internal static void Activate(GameObject g)
        {
            if (g.mDestroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!g.activeInHierarchy) break;
                if (mb != null) mb.ActivateInternal();
                else c.OnObjectActivated();
            }
            foreach (Transform t in g.transform.mChildren.ToArray())
            {
                if (t.mGameObject.mActiveSelf) Activate(t.mGameObject);
            }
        }

        /// OnDisable down a tree that has just stopped being active; its coroutines stop.
        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.DeactivateInternal();
                else c.OnObjectDeactivated();
            }
            foreach (Transform t in g.transform.mChildren.ToArray())
            {
                if (t.mGameObject.mActiveSelf) Deactivate(t.mGameObject);
            }
        }

        // ---- coroutines and invokes ----

        internal static void AddCoroutine(Coroutine c)
        {
            sCoroutines.Add(c);
        }

        internal static List<Coroutine> CoroutinesOf(MonoBehaviour mb)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (Coroutine c in sCoroutines)
            {
                if (c.mOwner == (object)mb && !c.mDone) list.Add(c);
            }
            return list;
        }

        internal static void AddInvoke(InvokeEntry e)
        {
            sInvokes.Add(e);
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in sInvokes)
            {
                if (e.mOwner == (object)mb && (method == null || e.mMethod == method)) e.mCancelled = true;
            }
            sInvokes.RemoveAll(e => e.mCancelled);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in sInvokes)
            {
                if (!e.mCancelled && e.mOwner == (object)mb && (method == null || e.mMethod == method)) return true;
            }
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in sInvokes.ToArray())
            {
                if (e.mCancelled) continue;
                if (e.mOwner.mDestroyed)
                {
                    e.mCancelled = true;
                    continue;
                }
                if (Time.time < e.mDue) continue;
                if (e.mRepeat > 0f) e.mDue += e.mRepeat;
                else if (e.mRepeat == 0f) e.mDue = Time.time + FrameTime * Time.timeScale;
                else e.mCancelled = true;
                MethodInfo m = Messages.Find(e.mOwner.GetType(), e.mMethod);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.mOwner.GetType().Name + "." + e.mMethod + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(e.mOwner, m, null);
            }
            sInvokes.RemoveAll(e => e.mCancelled);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o, float delay)
        {
            if (o.mDestroyQueued) return;
            if (delay <= 0f) o.mDestroyQueued = true;
            sDestroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            int guard = 0;
            while (guard++ < 100)
            {
                List<KeyValuePair<Object, float>> due = sDestroyQueue.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0) break;
                sDestroyQueue.RemoveAll(p => p.Value <= Time.time);
                foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.mDestroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.mInScene && g.activeInHierarchy) Deactivate(g);
                DestroyTree(g);
                g.transform.DetachInternal();
                sObjects.RemoveAll(x => x.mDestroyed);
                sBehaviours.RemoveAll(x => x.mDestroyed);
                return;
            }
            Component c = o as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                DestroyComponent(c);
                if (c.mGameObject != null) c.mGameObject.mComponents.Remove(c);
                sBehaviours.RemoveAll(x => x.mDestroyed);
                return;
            }
            o.mDestroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform t in g.transform.mChildren.ToArray()) DestroyTree(t.mGameObject);
            foreach (Component c in g.mComponents.ToArray()) DestroyComponent(c);
            g.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.mDestroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.mEnableCalled)
                {
                    mb.mEnableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                CancelInvokes(mb, null);
                if (mb.mAwakeCalled) Messages.Call(mb, "OnDestroy");
            }
            c.mDestroyed = true;
        }

        // ---- types by name ----

        static bool sReferencesLoaded;

        static void LoadReferences(Assembly a, HashSet<string> seen)
        {
            foreach (AssemblyName n in a.GetReferencedAssemblies())
            {
                if (!seen.Add(n.FullName) || n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft")) continue;
                try
                {
                    LoadReferences(Assembly.Load(n), seen);
                }
                catch (Exception)
                {
                    // not there: nothing of it can be named
                }
            }
        }

        /// A class by its name in the loaded assemblies, global namespace first.
        internal static Type FindType(string name)
        {
            Type found;
            if (sTypes.TryGetValue(name, out found)) return found;
            if (!sReferencesLoaded)
            {
                // Unity knows every script: load what the program references before searching
                sReferencesLoaded = true;
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null) LoadReferences(entry, new HashSet<string>());
            }
            Type other = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || t.IsGenericTypeDefinition) continue;
                    if (string.IsNullOrEmpty(t.Namespace) && !t.IsNested)
                    {
                        found = t;
                        break;
                    }
                    if (other == null) other = t;
                }
                if (found != null) break;
            }
            found = found ?? other;
            if (found != null) sTypes[name] = found;
            return found;
        }
    }
}
