using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one train per player in a train race. Each instance picks a player body by spawn order,
/// sits at its own depth, and then copies that body's x position each frame. It also turns its
/// wheels from the body's speed, fills that player's progress bar and shapes the smoke.
/// </summary>
public class TrainPosition : MonoBehaviour {
    //character
    public GameObject character;

    [HideInInspector]
    public Rigidbody2D playerRb;
    Slider progressBar;

    //wheel
    public Transform[] bigWheels;
    public float bigRayon;
    float bigCirconférence;

    public ParticleSystem smoke;

    float raceEndPosInv;

    public float maxLife = 3;

    void Start() {
        bigCirconférence = 2 * bigRayon * Mathf.PI;

        // `nbrSpawnedTrain` on the current minigame's `WheelRoll` is shared by all trains. It
        // offsets the player choice and depth here, and is incremented below, so each new train
        // follows the next player.
        WheelRoll wr = DuelManager.instance.currentMG.GetComponent<WheelRoll>();
        int num;
        // Starting from the local player's id or index and wrapping modulo the player count, the
        // first train follows the local player and the others follow the rest in turn.
        if (DuelManager.instance.groupPlay)
            num = (DuelManager.instance.player.id + wr.nbrSpawnedTrain) % DuelManager.instance.players.Count;
        else
            num = (DuelManager.instance.player.index + wr.nbrSpawnedTrain) % DuelManager.instance.players.Count;

        playerRb = DuelManager.instance.players[num].GetComponent<Rigidbody2D>();
        playerRb.position = Vector2.zero;
        playerRb.velocity = Vector2.zero;

        progressBar = DuelManager.instance.players[num].progressBar;


        transform.position = new Vector3(transform.position.x, transform.position.y, wr.nbrSpawnedTrain * wr.distanceBetweenTains);

        raceEndPosInv = 1 / DuelManager.instance.currentMG.GetComponent<WheelRoll>().raceEndPos;

        var main = smoke.main;

        // Later trains get shorter smoke. With `maxLife` 3, the third train spawned gets 1 and the
        // fourth and later have their smoke disabled.
        float life = maxLife - wr.nbrSpawnedTrain;

        if (life <= 0) {
            smoke.gameObject.SetActive(false);
        } else {
            main.startLifetimeMultiplier = life;
        }

        // Only the first train takes the gun, the camera holder and the background card as
        // children, so they follow that train.
        if (wr.nbrSpawnedTrain == 0) {
            wr.GetComponent<GunPlacer>().gunTransform.parent = transform;
            wr.camHolder.transform.parent = transform;
            wr.bgCard.parent = transform;
        }

        wr.nbrSpawnedTrain++;


        //Character thingy
        CharInfo.instance.SetCharNSkin(character, DuelManager.instance.players[num]);
    }

    private void LateUpdate() {
        if (playerRb == null)
            return;

        transform.position = new Vector3(playerRb.position.x, transform.position.y, transform.position.z);
        RotateWheels();
        // Fills the bar as x divided by `raceEndPos`; halfway along gives 0.5.
        progressBar.value = playerRb.position.x * raceEndPosInv;

        if (smoke.gameObject.activeInHierarchy) {
            UpdateSmoke();
        }
    }

    void UpdateSmoke() {
        const float maxOribitalSpeed = -0.1f;
        const float maxHeigth = 9;
        float maxXRange = 60;

        // Smoke scales with forward speed up to 60. At 30, the ratio is 0.5, giving orbital speed
        // -0.05 and a y multiplier of 4.5.
        float ratio = Mathf.Clamp01(playerRb.velocity.x / maxXRange);

        var module = smoke.velocityOverLifetime;
        module.orbitalX = maxOribitalSpeed * ratio;
        module.yMultiplier = ratio * maxHeigth;
    }

    void RotateWheels() {
        float vel = playerRb.velocity.x;

        // Revolutions per second are speed divided by circumference. With `bigRayon` 0.5
        // (circumference ≈ 3.14), a speed of 6.28 gives 2 rev/s, so each wheel turns 720° per
        // second.
        float trainDistance = vel / bigCirconférence;

        foreach (var wheel in bigWheels) {
            wheel.transform.Rotate(360 * trainDistance * Time.deltaTime, 0, 0);
        }
    }

    private void OnDestroy() {
        if (playerRb == null)
            return;

        // Stops and recentres the followed player body when the train is destroyed.
        playerRb.velocity = Vector2.zero;
        playerRb.position = Vector2.zero;
    }
}
