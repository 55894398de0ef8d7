/*
 * Sets the object's local yaw: both methods apply their argument as a rotation about the Y axis.
 */
using UnityEngine;

public class CameraPoint : MonoBehaviour
{
    public void SetRot(float XRot)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, XRot, 0));
    }
    public void SetRotY(float YRot)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, YRot, 0));
    }
}
