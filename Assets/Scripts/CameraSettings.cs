/*
 * Awake sets static forward and right directions, turned 45 and 135 degrees about the up axis, and
 * also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSettings : MonoBehaviour {
    public static Vector3 cameraForward;
    public static Vector3 cameraRight;

    void Awake() {
        cameraForward = Quaternion.AngleAxis(45, Vector3.up) * Vector3.forward;
        cameraRight = Quaternion.AngleAxis(90, Vector3.up) * cameraForward;
    }
}
