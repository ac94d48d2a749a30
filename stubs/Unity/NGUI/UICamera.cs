// Stand-in for NGUI 3.5 (a UI library, not rebuilt): UICamera, which turns a finger's tap into OnClick on the tapped object, and NGUITools' sound volume.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's event camera: which layers receive taps, and what the last tap hit.
/// </summary>
public class UICamera : MonoBehaviour
{
    private static List<UICamera> mList = new List<UICamera>();

    /// <summary>
    /// Layers whose objects receive taps (all, at first).
    /// </summary>
    public LayerMask eventReceiverMask = -1;

    public static RaycastHit lastHit;

    private void OnEnable()
    {
        mList.Add(this);
    }

    private void OnDisable()
    {
        mList.Remove(this);
    }

    /// <summary>
    /// The screens under this camera in the order they were shown: the last shown lies in front.
    /// </summary>
    private List<Transform> mShown = new List<Transform>();

    private void Update()
    {
        mShown.RemoveAll(t => t == null || !t.gameObject.activeSelf);
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf && !mShown.Contains(t))
            {
                mShown.Add(t);
            }
        }
    }

    /// <summary>
    /// A finger's tap on go (the driver's entry point): it reaches go if go is active with an enabled collider, on a
    /// layer the first enabled UICamera listens to (any, if none), and no screen shown after go's own covers it with a
    /// sized collider on its root on such a layer. Then lastHit is go and OnClick is sent to it. Returns whether it reached go.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        Collider col = go.GetComponent<Collider>();
        Collider2D col2D = go.GetComponent<Collider2D>();
        bool hasCollider = (col != null && col.enabled) || (col2D != null && col2D.enabled);
        if (!hasCollider)
        {
            return false;
        }
        foreach (UICamera cam in mList)
        {
            if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
            {
                if ((cam.eventReceiverMask.value & (1 << go.layer)) == 0)
                {
                    return false;
                }
                Transform screen = go.transform;
                while (screen.parent != null && screen.parent != cam.transform)
                {
                    screen = screen.parent;
                }
                int at = cam.mShown.IndexOf(screen);
                for (int i = at + 1; at >= 0 && i < cam.mShown.Count; i++)
                {
                    GameObject front = cam.mShown[i].gameObject;
                    BoxCollider cover = front.GetComponent<BoxCollider>();
                    if (front.activeSelf && cover != null && cover.enabled && cover.size.x > 0f && (cam.eventReceiverMask.value & (1 << front.layer)) != 0)
                    {
                        return false;
                    }
                }
                break;
            }
        }
        lastHit = new RaycastHit();
        lastHit.collider = col;
        lastHit.transform = go.transform;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

/// <summary>
/// NGUI's helpers; the game sets only the volume of UI sounds.
/// </summary>
public static class NGUITools
{
    private static float mSoundVolume = 1f;

    public static float soundVolume
    {
        get { return mSoundVolume; }
        set { mSoundVolume = value; }
    }
}
