/*
 * Opens the chamber by moving and turning it together from the zero pose to openedPosition's local
 * pose, and closes it along the same path in reverse. Both moves take defaultTime * speed seconds.
 * The bullet is hidden only once the chamber is back at rest.
 */
using System.Collections;
using UnityEngine;

public class ChamberRifle : Chamber
{
    // when chamber is closed, position and rotation must be 0 0 0
    public Transform openedPosition;

    public override IEnumerator OpenAnim(float speed)
    {
        float timeToReach = defaultTime * speed;
        float timeToReachInverse = 1 / timeToReach;
        float time = 0f;

        // Lerp and Slerp clamp the fraction at 1, so the frame that pushes time past timeToReach
        // lands on the end pose. If timeToReach is 0 or less, the loop is skipped and the pose is
        // set after it.
        while (time < timeToReach)
        {
            // Yielding first means the first step is applied one frame after the coroutine starts.
            yield return null;
            time += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(Vector3.zero, openedPosition.localPosition, (time * timeToReachInverse));
            transform.localRotation = Quaternion.Slerp(Quaternion.identity, openedPosition.localRotation, (time * timeToReachInverse));
        }

        transform.localPosition = openedPosition.localPosition;
        transform.localRotation = openedPosition.localRotation;
    }


    public override IEnumerator CloseAnim(float speed, GameObject bullet)
    {
        float time = 0f;
        float timeToReach = defaultTime * speed;
        float timeToReachInverse = 1 / timeToReach;

        while (time < timeToReach)
        {
            yield return null;
            time += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(openedPosition.localPosition, Vector3.zero, (time * timeToReachInverse));
            transform.localRotation = Quaternion.Slerp(openedPosition.localRotation, Quaternion.identity, (time * timeToReachInverse));
        }

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        bullet.SetActive(false);
    }


    public override void ResetChamber() // Appelée par le script du bouton après avoir stoppé les coroutines en cours
    {
        // Zero local Euler angles equal Quaternion.identity, the closed rotation the animations
        // use.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
    }
}
