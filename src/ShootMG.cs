using System.Collections;
using UnityEngine;

/// <summary>
/// The shoot after a minigame: the chamber opens, the player drags the bullet in, the chamber closes, and a
/// tap fires and wins the round.
/// </summary>
public class ShootMG : MonoBehaviour
{
    public Gun gun;
    public float animSpeed = 1f;

    public void StartShoot()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        Transform camHolder = DuelManager.instance.currentMG.camHolder;
        Camera cam = camHolder.GetComponentInChildren<Camera>();

        gun.gameObject.SetActive(true);
        gun.bullet.SetActive(true);
        gun.UpdateBulletPosition(0);

        yield return StartCoroutine(gun.chamber.OpenAnim(animSpeed));
        gun.ChamgeView(camHolder, true);
        yield return StartCoroutine(WaitViewChange());

        // The bullet follows the finger's movement along its path on screen; the last hundredth counts as in.
        float ratio = 0;
        bool wasHeld = false;
        Vector3 last = Vector3.zero;
        while (ratio < 0.99f)
        {
            bool held = Input.touchCount > 0 || Input.GetMouseButton(0);
            Vector3 pointer = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
            if (held && wasHeld)
            {
                Vector3 start = cam.WorldToScreenPoint(gun.startBulletPos.position);
                Vector3 path = cam.WorldToScreenPoint(gun.endBulletPos.position) - start;
                Vector3 move = pointer - last;
                path.z = move.z = 0;
                ratio = Mathf.Clamp01(ratio + Vector3.Dot(move, path) / path.sqrMagnitude);
                gun.UpdateBulletPosition(ratio);
            }
            wasHeld = held;
            last = pointer;
            yield return null;
        }

        gun.UpdateBulletPosition(1);

        yield return StartCoroutine(gun.chamber.CloseAnim(animSpeed, gun.bullet));
        gun.ChamgeView(camHolder, false);
        yield return StartCoroutine(WaitViewChange());

        while (!Input.GetMouseButtonDown(0) && !(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            yield return null;

        gun.StartShootAnim();
        gun.PlayAudio(0);
        DuelManager.instance.player.CallCmdWinRound();
    }

    IEnumerator WaitViewChange()
    {
        float end = Time.time + gun.viewChangeLenght;
        while (Time.time < end)
            yield return null;
    }

    /// <summary>
    /// The round was lost: the shoot stops and the chamber closes.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        gun.chamber.ResetChamber();
    }
}
