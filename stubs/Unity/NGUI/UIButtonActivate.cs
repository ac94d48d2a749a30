// Stand-in for NGUI 3.5 (a UI library, not rebuilt): UIButtonActivate shows (or hides) its target when its object
// is tapped (a view uses it where the prefab unfolds a part of a screen on a tap).
using UnityEngine;

/// <summary>
/// On a tap, sets the target active.
/// </summary>
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;

    private void OnClick()
    {
        if (target != null)
        {
            target.SetActive(true);
        }
    }
}
