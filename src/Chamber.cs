/*
 * Turns a chamber about its local z axis from 0 up to openedAngle and back as coroutines, each
 * taking defaultTime * speed seconds. Closing also hides the bullet passed in, and ResetChamber
 * snaps the chamber shut.
 */
using System.Collections;
using UnityEngine;

public class Chamber : MonoBehaviour
{
    [Header("Si l'axe est différent, fait juste rotate le centre de rotation de 90 degrés")]
    public float openedAngle;
    public float defaultTime;

    public virtual IEnumerator OpenAnim(float speed)
    {
        // speed scales the duration, so a larger speed is slower: defaultTime 0.5 with speed 2
        // takes 1 second.
        float timeToReach = defaultTime * speed;
        float timeToReachInverse = 1 / timeToReach;

        while (transform.localEulerAngles.z < openedAngle)
        {
            yield return null;
            transform.Rotate(0, 0, openedAngle * Time.deltaTime * timeToReachInverse);
        }
        transform.localEulerAngles = new Vector3(0, 0, openedAngle);
    }


    public virtual IEnumerator CloseAnim(float speed, GameObject bullet)
    {
        float time = 0f;
        float timeToReach = defaultTime * speed;
        float timeToReachInverse = 1 / timeToReach;

        // Turning below 0 wraps localEulerAngles.z to near 360, above openedAngle, which ends the
        // loop; the snap to 0 then removes the overshoot.
        while (transform.localEulerAngles.z <= openedAngle)
        {
            yield return null;
            time += Time.deltaTime;
            transform.Rotate(0, 0, -openedAngle * Time.deltaTime * timeToReachInverse);
        }
        transform.localEulerAngles = new Vector3(0, 0, 0);
        bullet.SetActive(false);
    }


    public virtual void ResetChamber() // Appelée par le script du bouton après avoir stoppé les coroutines en cours
    {
        transform.localEulerAngles = Vector3.zero;
    }
}
