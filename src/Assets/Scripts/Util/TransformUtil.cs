/*
 * Extension methods that change one axis of a Transform's world position, local position, local
 * scale or local rotation while keeping the other two axes. Unity returns these properties as
 * Vector3 copies, so assigning to t.position.x directly does not compile; each helper builds a new
 * vector from the current values instead. SetTransformLocal copies another transform's local
 * position, scale and Euler rotation by calling the per-axis setters nine times.
 */
using UnityEngine;

public static class TransformUtil
{
    #region 设置父物件，Local坐标

    public static void SetTransformLocal(this Transform t, Transform o)
    {
        // o.transform is the same Transform as o. Each setter reads the current value again, so
        // the order of calls does not affect position or scale.
        t.SetLocalPositionX(o.transform.localPosition.x);
        t.SetLocalPositionY(o.transform.localPosition.y);
        t.SetLocalPositionZ(o.transform.localPosition.z);
        t.SetLocalScaleX(o.transform.localScale.x);
        t.SetLocalScaleY(o.transform.localScale.y);
        t.SetLocalScaleZ(o.transform.localScale.z);
        // Rotation is copied one Euler axis at a time, and each call rebuilds the quaternion from
        // the angles read back for the other two axes.
        t.SetLocalRotationX(o.transform.localEulerAngles.x);
        t.SetLocalRotationY(o.transform.localEulerAngles.y);
        t.SetLocalRotationZ(o.transform.localEulerAngles.z);
    }

    #endregion

    #region 世界坐标

    public static void SetPositionX(this Transform t, float x)
    {
        // World space: if the transform has a parent, the local position changes so that the world
        // x equals the given value.
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetPositionY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    public static void SetPositionZ(this Transform t, float z)
    {
        t.position = new Vector3(t.position.x, t.position.y, z);
    }

    #endregion 设置世界坐标

    #region 本地坐标
    public static void SetLocalPositionX(this Transform t, float x)
    {
        t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
    }
    public static void SetLocalPositionY(this Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }
    public static void SetLocalPositionZ(this Transform t, float z)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
    }
    #endregion 设置本地坐标


    #region 设置Local 缩放尺寸

    public static void SetLocalScaleX(this Transform t, float x)
    {
        t.localScale = new Vector3(x, t.localScale.y, t.localScale.z);
    }
    public static void SetLocalScaleY(this Transform t, float y)
    {
        t.localScale = new Vector3(t.localScale.x, y, t.localScale.z);
    }
    public static void SetLocalScaleZ(this Transform t, float z)
    {
        t.localScale = new Vector3(t.localScale.x, t.localScale.y, z);
    }

    #endregion Finish Local 缩放尺寸

    #region 设置旋转

    /// <summary>
    /// Sets localRotation, not world rotation, from three Euler angles in degrees.
    /// </summary>
    public static void SetRotation(this Transform t, float x, float y, float z)
    {
        t.transform.localRotation = Quaternion.Euler(x, y, z);
    }

    public static void SetLocalRotationX(this Transform t, float x)
    {
        // The y and z values are read back from localEulerAngles, which are the angles Unity
        // derives from the current rotation.
        t.transform.localRotation = Quaternion.Euler(x, t.localEulerAngles.y, t.localEulerAngles.z);
    }
    public static void SetLocalRotationY(this Transform t, float y)
    {
        t.transform.localRotation = Quaternion.Euler(t.localEulerAngles.x, y, t.localEulerAngles.z);
    }
    public static void SetLocalRotationZ(this Transform t, float z)
    {
        t.transform.localRotation = Quaternion.Euler(t.localEulerAngles.x, t.localEulerAngles.y, z);
    }
    #endregion 设置旋转
}
