// Stand-in for NGUI 3.5 (a UI library, not rebuilt): TweenPosition moves its object's local position from one point to another over game time, restarting each time the object is shown (a view uses it where the prefab's animation slides a screen away).
using UnityEngine;

/// <summary>
/// Moves the local position from 'from' to 'to' in 'duration' seconds, after 'delay' seconds.
/// </summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1f;
    public float delay;

    private float mElapsed;

    private void OnEnable()
    {
        mElapsed = 0f;
        transform.localPosition = from;
    }

    private void Update()
    {
        mElapsed += Time.deltaTime;
        float t = duration <= 0f ? 1f : Mathf.Clamp01((mElapsed - delay) / duration);
        transform.localPosition = from + (to - from) * t;
    }
}
