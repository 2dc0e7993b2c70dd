/*
 * A shaking minigame: the player shakes the device, or holds Space, enough times to open a bottle.
 * Each frame, acceleration is low-pass filtered and a shake is counted when the raw value departs
 * far enough from the filtered one, with a minimum gap between counts. Each count speeds up the
 * up-down animation and is sent as progress; between shakes the speed decays. After the last
 * shake, the code runs the bottle's shake and explosion animations, then moves the camera to the
 * gun and tells `DuelManager` the minigame is finished.
 */
using System.Collections;
using UnityEngine;

public class ShakeMG : MiniGame {
    public GameObject character;

    public int nbrShakeToWin = 100;
    public float minTimeInterval = 0.075f;
    public float animSpeedDiminution = 8;

    public Animator animUpDown;
    public Animator animBottle;

    public Transform upside, camDefault;

    /// <summary>
    /// Assumed sampling step of the accelerometer, used only to derive `lowPassFilterFactor`.
    /// </summary>
    float accelerometerUpdateInterval = 1.0f / 30.0f;
    // The higher the value, the slower the
    // motion (the more "smoothed") the result.
    float lowPassKernelWidthInSeconds = 0.075f;
    // The smaller this value, the easier it is
    // to register motion. Probably should
    // always be larger than 1.0.
    float shakeDetectionThreshold = 2.0f;

    float lowPassFilterFactor;
    Vector3 lowPassValue;

    Coroutine miniGame;


    protected override void Start() {
        base.Start();

        animUpDown.speed = 0;
        // With the defaults, (1/30)/0.075 ≈ 0.44: each frame the filtered value moves about 44% of
        // the way toward the new reading.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // Squared once (2 becomes 4) so it can be compared with `sqrMagnitude` without a square
        // root; `Start` must run only once.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        // Seeds the filter with the current reading so the first frames do not register a false
        // shake.
        lowPassValue = Input.acceleration;

        //Character thingy
        CharInfo.instance.SetCharNSkin(character, DuelManager.instance.player);

        //Start cinematic, wait for it
        StartCoroutine(WaitForCinEnd());
    }

    IEnumerator WaitForCinEnd() {
        // Uses the camera holder's own animator; holding Space or turning the device upside down
        // speeds it to 1000 to skip the intro.
        Animator anim = camHolder.GetComponent<Animator>();
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("End")) {
            if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown || Input.GetKey(KeyCode.Space)) {
                anim.speed = 1000;
            }
            yield return null;
        }
        anim.enabled = false;
        DuelManager.instance.FinishedCinematic();

        // The camera is parented to the bottle so it moves with it. Rotation is set to
        // `camDefault` at once, but the slerp then starts again from the saved rotation. Position
        // is lerped over 0.5 s and snapped at the end.
        camHolder.SetParent(animBottle.transform);
        float time = 0;
        float maxTime = 0.5f;
        float maxTimeInv = 1 / maxTime;

        Vector3 startPos = camHolder.localPosition;
        Quaternion startRot = camHolder.localRotation;
        camHolder.localRotation = camDefault.localRotation;
        while (time < maxTime) {
            float perc = time * maxTimeInv;
            camHolder.localPosition = Vector3.Lerp(startPos, camDefault.localPosition, perc);
            camHolder.localRotation = Quaternion.Slerp(startRot, camDefault.localRotation, perc);
            yield return null;
            time += Time.deltaTime;
        }
        camHolder.localPosition = camDefault.localPosition;
    }

    public override void StartMiniGame() {
        base.StartMiniGame();
        miniGame = StartCoroutine(MiniGame());

        //Tell the AI
        if (DuelManager.instance.aiPlay)
            DuelManager.instance.aiPlayer.StartShakeMG(nbrShakeToWin);
    }

    IEnumerator MiniGame() {
        int nbrShake = 0;
        int nbrShakeEnd = nbrShakeToWin;

        float time = 0;
        // `time` counts seconds since the last counted shake. A shake over the threshold counts
        // only after `minTimeInterval` has passed, which stops one jolt from counting on several
        // frames.
        while (nbrShake < nbrShakeEnd) {
            yield return null;
            time += Time.deltaTime;

            Vector3 acceleration = Input.acceleration;
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

            Vector3 deltaAcceleration = acceleration - lowPassValue;
            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold || Input.GetKey(KeyCode.Space)) {
                if (time >= minTimeInterval) {
                    nbrShake++;
                    AnimShake(time, true);
                    time = 0;
                    // Progress is the fraction done; 25 of 100 shakes sends 0.25.
                    DuelManager.instance.player.CallCmdSetProgress(nbrShake / (float)nbrShakeEnd);
                    continue;
                }
            }
            AnimShake(time, false);
        }
        DuelManager.Vibrate();

        animUpDown.SetBool("End", true);

        Transform boutDeProsier = animUpDown.transform.GetChild(0);
        boutDeProsier.position = upside.position;
        boutDeProsier.rotation = upside.rotation;

        time = 0;
        float animLenght = 1.9f;
        // Moves the camera up one level in the hierarchy so it no longer follows the bottle while
        // the bottle animates.
        camHolder.SetParent(camHolder.parent.parent);
        EZCameraShake.CameraShakeInstance csi = EZCameraShake.CameraShaker.Instance.StartShake(0, 8, 0);
        while (time < animLenght) {
            float perc = time / animLenght;
            // Camera shake grows quadratically, from 0 to 0.125 over 1.9 s.
            csi.Magnitude = perc * perc * 0.125f;
            animBottle.SetBool("Start", true);
            animBottle.speed = 3;
            // Speed is reset to 3 every frame, so this is not cumulative; at t = 1 s with a 0.016
            // s frame it is 3 + 25 × 0.016 = 3.4.
            animBottle.speed += (20 * time * time * time + 5) * Time.deltaTime;
            time += Time.deltaTime;
            yield return null;
        }
        csi.StartFadeOut(0.1f);
        Debug.Log("explode");
        animBottle.SetBool("BottleExplode", true);
        animBottle.speed = 1;

        time = 0;
        animLenght = 0.95f;
        // Waits 0.95 s for the explosion to play before the gun is shown.
        while (time < animLenght) {
            yield return null;
            time += Time.deltaTime;
        }

        //Gun appears
        camHolder.SetParent(transform);
        DuelManager.instance.shootMG.gun.gameObject.SetActive(true);
        camHolder.GetComponentInChildren<Camera>().nearClipPlane = 0.1f;
        time = 0;
        float maxTime = 0.6f;
        float maxTimeInv = 1 / maxTime;
        Transform endPos = DuelManager.instance.shootMG.gun.camViewUp;
        Vector3 startPos = camHolder.position;
        Quaternion startRot = camHolder.rotation;
        // Eases the camera to the gun's `camViewUp` over 0.6 s, then snaps it exactly there.
        while (time < maxTime) {
            float perc = Easing.Quadratic.InOut(time * maxTimeInv);
            camHolder.position = Vector3.Lerp(startPos, endPos.position, perc);
            camHolder.rotation = Quaternion.Slerp(startRot, endPos.rotation, perc);
            yield return null;
            time += Time.deltaTime;
        }
        animUpDown.gameObject.SetActive(false);
        camHolder.position = endPos.position;
        camHolder.rotation = endPos.rotation;
        DuelManager.instance.MiniGameFinished();
    }
    void AnimShake(float time, bool shook) {
        if (shook) {
            // A shake sets speed from the gap since the last one, capped at 4.5. A 0.5 s gap gives
            // 2; a 0.1 s gap would give 10 and is capped.
            animUpDown.speed = 1 / time;
            if (animUpDown.speed > 4.5f)
                animUpDown.speed = 4.5f;
        } else {
            // Without a shake, speed falls faster the longer the pause lasts, since the drop
            // scales with time squared, and it never goes below 0.
            float speed = animUpDown.speed - animSpeedDiminution * time * time * Time.deltaTime;
            if (speed < 0)
                speed = 0;
            animUpDown.speed = speed;
        }
    }
    public override void Died() {
        if (miniGame != null) {
            StopCoroutine(miniGame);
            miniGame = null;
        }
    }
}
