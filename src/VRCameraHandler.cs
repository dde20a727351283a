using UnityEngine;

/// <summary>
/// Each frame, moves this object to Target's position and leaves its rotation unchanged.
/// </summary>
public class VRCameraHandler : MonoBehaviour
{
    public Transform Target;
    void Update()
    {
        transform.position = Target.position;
    }
}
