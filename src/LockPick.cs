/*
 * A lock-picking minigame in which the player drags pins up and down with touch or mouse until
 * each sits within `threshold` of a randomly chosen unlock height. `Start` sets up the pins, the
 * lighting and the character, then waits for the intro animation before `DuelManager` is told the
 * cinematic is over. Once `StartMiniGame` runs, the `Game` coroutine polls input every frame and
 * moves the selected pin; the cossin slides sideways to that pin. Releasing the input checks the
 * pin; an unlocked pin is cut and reported as progress. When no pins remain locked, the door
 * opens, the camera eases to the gun view and the minigame finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockPick : MiniGame
{
    //Cossin with the pin
    public Camera mgCam;
    public Animator doorAnim;
    public GameObject character, prison, total;
    public bool isX;
    public Transform cossin;
    public float timeToMoveCossin, maxZAngle, maxYAngle;
    /// <summary>
    /// Holds the running sideways slide so a new selection can stop it before starting another.
    /// </summary>
    Coroutine moveCossin;

    //Pin
    public Transform[] pinsTransform;
    /// <summary>
    /// Half the spacing between the first two pins; a pointer counts as over a pin within this
    /// distance of its centre.
    /// </summary>
    float pinWidth;
    /// <summary>
    /// Counts pins still locked; `Game` loops until it reaches zero.
    /// </summary>
    int nbrLockedPin;
    public float threshold;
    /// <summary>
    /// Set by `GetCurrentPin` and reused on release, so release acts on the last pin that was
    /// picked.
    /// </summary>
    int selectedPinIndex;
    public Transform maxH, minH;

    //CUT
    public Transform cutTop, cutBot;

    //Dotted pos camera
    float distanceCamPin;

    //GUN anim
    public Transform gunPosition, gunPositionAir;
    Gun gun;

    //Colors
    public Color realClose, ambientLight;
    Color original, oldSky;

    //coroutine
    Coroutine miniGame;


    /// <summary>
    /// Target height per pin, filled in `Start` in the same order as `pinsTransform`.
    /// </summary>
    List<float> heightUnlock = new List<float>();
    /// <summary>
    /// False once a pin is unlocked, so it can neither be dragged nor counted twice.
    /// </summary>
    List<bool> interactable = new List<bool>();


    //Swipe - FPS
    bool isDragging;
    /// <summary>
    /// `startTouch` is the pointer's world y on the previous frame, so `swipeDelta` is a per-frame
    /// step, not the distance from the press.
    /// </summary>
    float startTouch, swipeDelta;

    protected override void Start()
    {
        base.Start();

        //Pin thingy
        distanceCamPin = Mathf.Abs((mgCam.transform.position - pinsTransform[2].position).magnitude);
        pinWidth = Mathf.Abs((pinsTransform[0].transform.position - pinsTransform[1].position).magnitude) / 2f;
        original = pinsTransform[0].GetComponentInChildren<Renderer>().material.color;
        for (int i = 0; i < pinsTransform.Length; i++)
        {
            // The lower bound is raised by half the threshold, so the unlock window never starts
            // more than half a threshold below `minH`.
            heightUnlock.Add(Random.Range(minH.position.y + threshold / 2f, maxH.position.y));
            interactable.Add(true);
            SetColor(i);
        }
        nbrLockedPin = pinsTransform.Length;

        //ENVI LIGHT
        SetNewEnviLight();

        //Character thingy
        CharInfo.instance.SetCharNSkin(character, DuelManager.instance.player);
        gun = DuelManager.instance.shootMG.gun;
        Wiggle wiggle = gun.GetComponentInChildren<Wiggle>();
        wiggle.enabled = false;
        wiggle.MovedGunPos();
        Transform gunModel = gun.transform.GetChild(0);
        gunModel.localPosition = Vector3.zero;
        gunModel.localRotation = Quaternion.identity;

        //Start cinematic, wait for it
        StartCoroutine(WaitForCinEnd());
    }
    IEnumerator WaitForCinEnd()
    {
        Animator anim = camHolder.parent.GetComponent<Animator>();
        // Polls the animator on the camera holder's parent each frame until it reaches its "End"
        // state; holding Space or turning the device upside down sets its speed to 1000 to skip
        // the intro.
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown || Input.GetKey(KeyCode.Space))
            {
                anim.speed = 1000;
            }
            yield return null;
        }
        character.SetActive(false);
        anim.enabled = false;
        // Snaps the gun to its raised pose once the intro is over.
        gunPosition.position = gunPositionAir.position;
        gunPosition.rotation = gunPositionAir.rotation;
        DuelManager.instance.FinishedCinematic();
    }

    void SetNewEnviLight()
    {
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
        // Stores the current ambient colour so `ResetEnviLight` can use it when the object is
        // destroyed.
        oldSky = RenderSettings.ambientLight;
        RenderSettings.ambientLight = ambientLight;
    }
    void ResetEnviLight()
    {
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        // Switches ambient mode back to trilight and uses the stored colour as the sky colour.
        RenderSettings.ambientSkyColor = oldSky;
    }

    public override void StartMiniGame()
    {
        base.StartMiniGame();
        prison.SetActive(false);
        // The handle is kept so `Died` can stop the game loop.
        miniGame = StartCoroutine(Game());

        //Tell the AI
        if (DuelManager.instance.aiPlay)
            DuelManager.instance.aiPlayer.StartPrisonMG(5);
    }

    public override void Died()
    {
        if (miniGame != null)
        {
            StopCoroutine(miniGame);
            miniGame = null;
        }
    }

    IEnumerator Game()
    {
        // Touch and mouse are both polled each frame; either one can start a drag on an
        // interactable pin, and releasing it checks the selected pin for unlock.
        while (nbrLockedPin > 0)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    Vector3 xy = GetCurrentWorldPos(true, mgCam);
                    if (GetCurrentPin(xy))
                    {
                        if (interactable[selectedPinIndex] == true)
                        {
                            isDragging = true;
                            startTouch = xy.y;
                            MoveCossinPin(selectedPinIndex);
                        }
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
                {
                    isDragging = false;
                    CheckPinUnlock(selectedPinIndex);
                    Reset();
                }
            }

            //Pour PC
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 xy = GetCurrentWorldPos(false, mgCam);
                if (GetCurrentPin(xy))
                {
                    if (interactable[selectedPinIndex] == true)
                    {
                        isDragging = true;
                        startTouch = xy.y;
                        MoveCossinPin(selectedPinIndex);
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Reset();
                CheckPinUnlock(selectedPinIndex);
                isDragging = false;
            }

            if (isDragging)
            {
                float xy = GetCurrentWorldPos(Input.touchCount > 0, mgCam).y;
                swipeDelta = xy - startTouch;
                if (interactable[selectedPinIndex] == true)
                {
                    MovePin(selectedPinIndex, swipeDelta);
                }
                // Moving the reference point each frame keeps the pin following the pointer step
                // by step; for example, a pointer at y 1.0 then 1.2 moves the pin by 0.2.
                startTouch = xy;
            }
            yield return null;
        }

        // All pins are unlocked: the main camera takes over and the lock view is hidden before the
        // door animation plays.
        camHolder.GetComponentInChildren<Camera>().enabled = true;
        mgCam.enabled = false;
        total.SetActive(false);

        
        prison.SetActive(true);
        gun.GetComponentInChildren<Wiggle>().enabled = true;
        doorAnim.SetBool("Start", true);
        while (!doorAnim.GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
            yield return null;
        }
        doorAnim.enabled = false;
        float time = 0;
        float maxTime = 0.75f;
        float maxTimeInv = 1 / maxTime;
        Transform endPos = DuelManager.instance.shootMG.gun.camViewUp;
        Vector3 startPos = camHolder.position;
        Quaternion startRot = camHolder.rotation;
        // Eases the camera from its current pose to the gun's `camViewUp` over 0.75 s, then snaps
        // it exactly there so the last frame does not stop short.
        while (time < maxTime)
        {
            float perc = Easing.Quadratic.InOut(time * maxTimeInv);
            camHolder.position = Vector3.Lerp(startPos, endPos.position, perc);
            camHolder.rotation = Quaternion.Slerp(startRot, endPos.rotation, perc);
            yield return null;
            time += Time.deltaTime;
        }
        camHolder.position = endPos.position;
        camHolder.rotation = endPos.rotation;
        DuelManager.instance.MiniGameFinished();
    }

    void MovePin(int index, float amount)
    {
        float oldY = pinsTransform[index].position.y;
        // Clamps the step so the pin stays between `minH` and `maxH`; for example, with `oldY`
        // 1.8, a max of 2 and a step of 0.5, the step becomes 0.2.
        if (oldY + amount > maxH.position.y)
        {
            amount = maxH.position.y - oldY;
        }
        else if (oldY + amount < minH.position.y)
        {
            amount = minH.position.y - oldY;
        }

        pinsTransform[index].Translate(Vector3.up * amount);

        // The cossin follows the pin's new height, keeping its own x and z.
        cossin.position = new Vector3(cossin.position.x, pinsTransform[index].position.y, cossin.position.z);

        Transform wire = cossin.transform.GetChild(0);
        // The wire tilts in proportion to where the pin sat before this step: 0 at `minH` and the
        // full `maxYAngle`/`maxZAngle` at `maxH`, so halfway gives half of each angle.
        float percY = (oldY - minH.position.y) / (maxH.position.y - minH.position.y);
        wire.localEulerAngles = new Vector3(wire.localEulerAngles.x, percY * maxYAngle, percY * maxZAngle);

        SetColor(index);
    }
    
    void MoveCossinPin(int index)
    {
        //move the cossin
        Transform pinT = pinsTransform[index];
        // A slide starts only when the cossin is not already level with the pin in x; any slide
        // still running is stopped first so two never compete.
        if (cossin.transform.position.x != pinT.position.x)
        {
            if (moveCossin != null)
                StopCoroutine(moveCossin);
            moveCossin = StartCoroutine(MoveCossinToPinX(pinT));
        }
    }
    IEnumerator MoveCossinToPinX(Transform pinT)
    {
        float time = 0;
        float stopTime = timeToMoveCossin;
        float stopTimeInv = 1 / timeToMoveCossin;
        while (time < stopTime)
        {
            float perc = time * stopTimeInv;

            // Each frame covers a growing fraction of the remaining gap, so the motion starts slow
            // and speeds up; at perc 0.5 it closes half of what is left. The last assignment snaps
            // the cossin to the pin's x.
            cossin.position = new Vector3((pinT.position.x - cossin.position.x) * perc + cossin.position.x, cossin.position.y, cossin.position.z);
            time += Time.deltaTime;
            yield return null;
        }
        cossin.position = new Vector3(pinT.position.x, cossin.position.y, cossin.position.z);
    }

    void SetColor(int index)
    {
        float y = pinsTransform[index].transform.position.y;
        float dist = Mathf.Abs(y - heightUnlock[index]);
        // Pins within the threshold of their target turn `realClose` as a hint; all others keep
        // the colour read in `Start`.
        if (dist < threshold)
        {
            Renderer[] rends = pinsTransform[index].GetComponentsInChildren<Renderer>();
            foreach (Renderer item in rends)
            {
                item.material.color = realClose;
            }
        }
        else
        {
            Renderer[] rends = pinsTransform[index].GetComponentsInChildren<Renderer>();
            foreach (Renderer item in rends)
            {
                item.material.color = original;
            }
        }
    }

    void CheckPinUnlock(int index)
    {
        float y = pinsTransform[index].position.y;
        // The window is inclusive on both sides, ±`threshold` around the target. Unlocking also
        // restores the pin's original colour, undoing the hint.
        if (y <= heightUnlock[index] + threshold && y >= heightUnlock[index] - threshold)
        {
            Renderer[] rends = pinsTransform[index].GetComponentsInChildren<Renderer>();
            foreach (Renderer item in rends)
            {
                item.material.color = original;
            }
            if (interactable[index] == true)
            {
                interactable[index] = false;
                nbrLockedPin--;
                CutPin(index);

                //Set the progress to that player, server side
                float max = pinsTransform.Length;
                float num = max - nbrLockedPin;
                DuelManager.instance.player.CallCmdSetProgress(num / max);
            }
        }
    }

    void Reset()
    {
        startTouch = 0;
        swipeDelta = 0;
    }
    Vector3 GetCurrentWorldPos(bool isTap, Camera cam)
    {
        if (isTap)
        {
            // Touch uses the first finger only; both branches project the screen point at
            // `distanceCamPin` from the camera.
            return cam.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, distanceCamPin));
        }
        else
        {
            return cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceCamPin));
        }
    }
    /// <summary>
    /// The `Vector3` passed in loses its z here. The chosen coordinate is compared with each pin's
    /// x ± `pinWidth`, and the first match wins; with pins at x 0, 1, 2 (`pinWidth` 0.5), a value
    /// of 1.2 selects pin 1.
    /// </summary>
    bool GetCurrentPin(Vector2 xy)
    {
        float xy2;
        if (isX)
            xy2 = xy.x;
        else
            xy2 = xy.y;
        for (int i = 0; i < pinsTransform.Length; i++)
        {
            if (xy2 < pinsTransform[i].position.x + pinWidth)
            {
                if (xy2 > pinsTransform[i].position.x - pinWidth)
                {
                    selectedPinIndex = i;
                    return true;
                }
            }
        }

        return false;
    }

    void CutPin(int index)
    {
        // Shortens both halves of the pin so they end at the cut markers. Each half's far end is
        // its position plus its world z-scale along world up or down. The half is then centred
        // between that end and the marker's height, the marker is reparented to the pin, and the
        // half's z-scale is set from their local y difference.
        Transform Top = pinsTransform[index].GetChild(0);
        Transform Bot = pinsTransform[index].GetChild(1);
        Vector3 posTop = Top.transform.position + Vector3.up * Top.transform.lossyScale.z;
        Vector3 posTopCut = (cutTop.position.y * Vector3.up + posTop) / 2f;
        Top.position = new Vector3(Top.position.x, posTopCut.y, Top.position.z);
        cutTop.SetParent(pinsTransform[index]);
        float scaleTop = Top.localPosition.y - cutTop.localPosition.y;
        Top.localScale = new Vector3(Top.localScale.x, Top.localScale.y, scaleTop);

        Vector3 posBot = Bot.position + Vector3.down * Bot.lossyScale.z;
        Vector3 posBotCut = (cutBot.position.y * Vector3.up + posBot) / 2f;
        Bot.position = new Vector3(Bot.position.x, posBotCut.y, Bot.position.z);
        cutBot.SetParent(pinsTransform[index]);
        float scaleBot = Bot.localPosition.y - cutBot.localPosition.y;
        Bot.localScale = new Vector3(Bot.localScale.x, Bot.localScale.y, scaleBot);

    }

    private void OnDestroy()
    {
        // Restores lighting when the minigame object goes away, whether it was won or not.
        ResetEnviLight();
    }
}
