/*
 * Every physics step, moves this object to the position of the camera holder the current minigame
 * had when this started.
 */
using UnityEngine;

public class BGCard : MonoBehaviour
{
    Transform cam;

    void Start()
    {
        cam = DuelManager.instance.currentMG.camHolder;
    }

    private void FixedUpdate()
    {
        transform.position = cam.position;
    }
}
