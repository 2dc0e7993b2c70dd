/*
 * Each frame aims the object at the menu camera, then turns it 180° about its own up axis.
 */
using UnityEngine;

public class CameraFacingRotation : MonoBehaviour
{
    Transform cam;

    void Start()
    {
        cam = MenuReference.instance.mainCam;
    }

    void Update()
    {
        transform.LookAt(cam);
        transform.rotation *= Quaternion.Euler(Vector3.up * 180f);
    }
}
