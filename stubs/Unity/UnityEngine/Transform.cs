// Stand-in for UnityEngine (a whole engine, not rebuilt): Transform — the parent/child tree and local values;
// world position is the parent chain's positions and scales applied to the local values (no rotation: the game sets only identity).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition = Vector3.zero;
        Vector3 mLocalScale = Vector3.one;
        Quaternion mLocalRotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Unlike Unity, which also rotates the point by the world rotation, this adds only the
            // scaled offset: a parent at (1,0,0) with lossy scale (2,2,2) maps (1,1,0) to (3,2,0).
            return position + Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = p - position;
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
        }

        /// Setting the parent keeps the local values.
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// The local values stay as they were, unlike Unity, where SetParent(p) keeps the world
        /// position, rotation and scale by recomputing the local ones.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (p == mParent) return;
            for (Transform t = p; t != null; t = t.mParent)
            {
                if (t == this) return;
            }
            GameObject go = mGameObject;
            if ((!go.mInScene && mParent != null) || (p != null && p.mGameObject.mInScene != go.mInScene))
            {
                Debug.LogError("Setting the parent of a transform which resides in a prefab is disabled to prevent data corruption.");
                return;
            }
            bool was = go.activeInHierarchy;
            DetachInternal();
            if (p != null) AttachInternal(p);
            bool now = go.activeInHierarchy;
            if (go.mInScene && was != now)
            {
                if (now) EngineLoop.Activate(go);
                else EngineLoop.Deactivate(go);
            }
        }

        internal void AttachInternal(Transform p)
        {
            mParent = p;
            p.mChildren.Add(this);
        }

        internal void DetachInternal()
        {
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = null;
        }

        internal void CopyLocalFrom(Transform src)
        {
            mLocalPosition = src.mLocalPosition;
            mLocalScale = src.mLocalScale;
            mLocalRotation = src.mLocalRotation;
        }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index) { return mChildren[index]; }

        /// True if this is parent or below it.
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.mParent)
            {
                if (t == parent) return true;
            }
            return false;
        }

        /// A child by name or slash path (inactive children too).
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.mChildren)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }
    }
}
