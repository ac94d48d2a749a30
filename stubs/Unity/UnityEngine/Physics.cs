// Stand-in for UnityEngine (a whole engine, not rebuilt): layers, colliders, cameras and rays. There is no
// physics here: rays hit nothing.
namespace UnityEngine
{
    public struct LayerMask
    {
        int mMask;

        public int value
        {
            get { return mMask; }
            set { mMask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.mMask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mMask = intVal;
            return m;
        }

        static readonly string[] sNames = BuildNames();

        static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "NewHand";
            return n;
        }

        public static int NameToLayer(string layerName)
        {
            // Names resolve only through the fixed table above, not through the project's layer
            // settings as in Unity.
            for (int i = 0; i < sNames.Length; i++)
            {
                if (sNames[i] != null && sNames[i] == layerName) return i;
            }
            return -1;
        }
    }

    public struct Ray
    {
    }

    public struct RaycastHit
    {
        Collider mCollider;
        Transform mTransform;

        public Collider collider
        {
            get { return mCollider; }
            internal set { mCollider = value; }
        }

        public Transform transform
        {
            get { return mTransform != null ? mTransform : (mCollider != null ? mCollider.transform : null); }
            internal set { mTransform = value; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            // Always reports no hit, unlike Unity, which tests the ray against the scene's
            // colliders.
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        /// The box's size in UI units, where a view gives it (unset: the box of its own widget).
        public Vector3 size { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Camera : Behaviour
    {
        /// The first enabled camera on an active object tagged "MainCamera", else the first one named "Main Camera".
        public static Camera main
        {
            get
            {
                // Falls back to a camera named "Main Camera"; Unity's Camera.main looks only at
                // the MainCamera tag.
                Camera named = null;
                foreach (GameObject g in EngineLoop.AllSceneObjects())
                {
                    if (!g.activeInHierarchy) continue;
                    Camera c = g.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (g.tag == "MainCamera") return c;
                    if (named == null && g.name == "Main Camera") named = c;
                }
                return named;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray();
        }
    }
}
