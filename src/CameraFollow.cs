using UnityEngine;

/// <summary>
/// Moves the camera to one unit in front of the target along the target's forward axis, each frame
/// after movement.
/// </summary>
public class CameraFollow : MonoBehaviour
{

    public GameObject Target;

    void LateUpdate()
    {
        transform.position = Target.transform.position + Target.transform.forward;
    }

}
