/*
 * Start spawns one train under the minigame for each entry in DuelManager's player list. A
 * coroutine then waits until the camera holder's animator reaches its End state, disables it and
 * reports FinishedCinematic. StartMiniGame runs Race and, in an AI game, starts the AI toward the
 * same end position. Race turns forward drags into wheel spin and force on DuelManager's player's
 * Rigidbody2D. After the finish it shows the gun, eases the camera to the gun's view over half a
 * second and reports MiniGameFinished. Died stops Race.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Train race minigame: one train per player (TrainPosition). Dragging rolls the wheel and pushes the local
/// player's body; past raceEndPos the camera goes to the gun.
/// </summary>
public class WheelRoll : MiniGame
{
    public GameObject trainPrefab;
    public Transform wheel;
    public float pushForce;
    public float degreesPerPixel = 0.5f;

    [HideInInspector] public int nbrSpawnedTrain;
    public float distanceBetweenTains;
    public float raceEndPos;
    public Transform bgCard;

    Coroutine race;

    protected override void Start()
    {
        base.Start();

        foreach (Player p in DuelManager.instance.players)
        {
            GameObject train = Instantiate(trainPrefab, transform.position, transform.rotation);
            train.transform.SetParent(transform);
        }

        StartCoroutine(WaitForCinEnd());
    }

    IEnumerator WaitForCinEnd()
    {
        Animator anim = camHolder.GetComponent<Animator>();
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
            // Holding Space, or turning the device upside down, runs the rest of the cinematic at
            // a thousand times speed.
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown || Input.GetKey(KeyCode.Space))
                anim.speed = 1000;
            yield return null;
        }
        anim.enabled = false;
        DuelManager.instance.FinishedCinematic();
    }

    public override void StartMiniGame()
    {
        base.StartMiniGame();
        race = StartCoroutine(Race());

        if (DuelManager.instance.aiPlay)
            DuelManager.instance.aiPlayer.StartTrainMG(transform, raceEndPos);
    }

    IEnumerator Race()
    {
        Rigidbody2D rb = DuelManager.instance.player.GetComponent<Rigidbody2D>();
        bool wasHeld = false;
        float lastX = 0;
        while (rb.position.x < raceEndPos)
        {
            // Only a drag forward rolls the wheel.
            bool held = Input.touchCount > 0 || Input.GetMouseButton(0);
            float x = Input.touchCount > 0 ? Input.GetTouch(0).position.x : Input.mousePosition.x;
            // The press must be held in both this frame and the last, so a new touch adds nothing.
            // For example, x going from 100 to 130 turns the wheel by -15 degrees on z at 0.5
            // degrees per pixel and pushes with 30 times pushForce.
            if (held && wasHeld && x > lastX)
            {
                wheel.Rotate(0, 0, -(x - lastX) * degreesPerPixel);
                rb.AddForce(Vector2.right * (x - lastX) * pushForce);
            }
            wasHeld = held;
            lastX = x;
            yield return null;
        }

        DuelManager.instance.shootMG.gun.gameObject.SetActive(true);

        float time = 0;
        float maxTime = 0.5f;
        float maxTimeInv = 1f / maxTime;
        Transform endPos = DuelManager.instance.shootMG.gun.camViewUp;
        Vector3 startPos = camHolder.position;
        Quaternion startRot = camHolder.rotation;
        while (time < maxTime)
        {
            float perc = Easing.Quadratic.InOut(time * maxTimeInv);
            camHolder.position = Vector3.Lerp(startPos, endPos.position, perc);
            camHolder.rotation = Quaternion.Slerp(startRot, endPos.rotation, perc);
            yield return null;
            // Time advances after the yield, so the first frame eases at 0. The two lines after
            // the loop snap camHolder exactly onto the gun view.
            time += Time.deltaTime;
        }
        camHolder.position = endPos.position;
        camHolder.rotation = endPos.rotation;

        DuelManager.instance.MiniGameFinished();
    }

    public override void Died()
    {
        if (race != null)
        {
            StopCoroutine(race);
            race = null;
        }
    }
}
