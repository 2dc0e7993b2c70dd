/*
 * Drives a computer opponent through each minigame: a Start...MG method turns difficulty into
 * tuning values, then runs a coroutine that simulates the player's progress over time. Each
 * minigame coroutine ends by starting Shoot, which waits a difficulty-scaled time plus a
 * per-minigame bonus delay and then reports a round win through player. The button, prison and
 * shake games count steps at randomized intervals and send the fraction done through
 * CallCmdSetProgress; the train and horse games move a physics body until it passes an x position.
 * Values are read when a game starts, so difficulty must be set first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIController : MonoBehaviour
{
    /// <summary>
    /// Picks a point between each worst/best pair in GetValueAdjusted: 0 gives the worst value and
    /// 7 the best. Nothing in this class assigns it.
    /// </summary>
    [HideInInspector] public int difficulty;
    public Player player;
    public Rigidbody2D rb;

    [Space][Header("Shoot")]
    public float bestTime;
    public float worstTime;

    [Header("Train")]
    [Space]
    public float worstForce;
    public float bestForce;
    float force;
    public float delayTrain;

    [Space] [Header("Button")]
    public float worstFrequencyButton;
    public float bestFrequencyButton;
    public float worstVarianceButton;
    public float bestVarianceButton;
    float varianceButton;
    float frequencyButton;

    [Space]
    [Header("Prison")]
    public float worstFrequencyPrison;
    public float bestFrequencyPrison;
    public float worstVariancePrison;
    public float bestVariancePrison;
    float variancePrison;
    float frequencyPrison;
    public float delayPrison;

    [Header("Shake")]
    [Space]
    public float worstFrequencyShake;
    public float bestFrequencyShake;
    public float worstVarianceShake;
    public float bestVarianceShake;
    float varianceShake;
    float frequencyShake;
    public float delayShake;

    [Header("Horse")]
    [Space]
    public float worstFrequencyHorse;
    public float bestFrequencyHorse;
    public float worstVarianceHorse;
    public float bestVarianceHorse;
    float varianceHorse;
    float frequencyHorse;
    public float delayHorse;



    /// <summary>
    /// Linear interpolation from min at difficulty 0 to max at difficulty 7. For example, worst 10,
    /// best 3 and difficulty 2 give (3 - 10) * 2 / 7 + 10 = 8. The float difference keeps the
    /// division fractional, and values outside 0..7 extrapolate past the pair.
    /// </summary>
    float GetValueAdjusted(float min, float max)
    {
        return ((max - min) * difficulty) / 7 + min;
    }


    public void End()
    {
        Debug.Log("ad");
        // Cancels every coroutine this component started, including a pending Shoot, so no
        // progress or win is sent after the round ends.
        StopAllCoroutines();
        player.CallCmdRestart(true);
    }

    void StartShoot(float delay)
    {
        StartCoroutine(Shoot(delay));
    }
    IEnumerator Shoot(float bonusDelay)
    {
        // Deadline is fixed at start. The loop polls Time.time each frame, so the win fires on the
        // first frame at or after it.
        float timeStop = Time.time + GetValueAdjusted(worstTime, bestTime) + bonusDelay;

        while (Time.time < timeStop)
            yield return null;

        player.CallCmdWinRound();
    }

    public void StartTrainMG(Transform starting, float raceEndPos)
    {
        rb.transform.position = starting.position;
        rb.transform.rotation = starting.rotation;

        // Fixed for the whole race and applied per frame in MgTrain.
        force = GetValueAdjusted(worstForce, bestForce);

        StartCoroutine(MgTrain(raceEndPos));
    }

    IEnumerator MgTrain(float raceEndPos)
    {
        while (rb.position.x < raceEndPos)
        {
            // Scaling by Time.deltaTime keeps the push per second close to force at any frame
            // rate, since this runs once per rendered frame.
            rb.AddForce(force * Time.deltaTime * Vector2.right);
            
            yield return null;
        }

        StartShoot(delayTrain);
    }

    public void StartButtonMG(int nbrButton)
    {
        // The adjusted value is the time for the whole sequence, split evenly: 6 s over 3 buttons
        // gives 2 s per press before variance.
        frequencyButton = GetValueAdjusted(worstFrequencyButton, bestFrequencyButton) / nbrButton;
        varianceButton = GetValueAdjusted(worstVarianceButton, bestVarianceButton);
        StartCoroutine(MgButton(nbrButton));
    }
    IEnumerator MgButton(int nbrButtons)
    {
        int nbrBPressed = 0;
        while (nbrBPressed < nbrButtons)
        {
            // If the variance drawn is larger than the interval, timeMax is already past and this
            // press counts in the same frame.
            float vari = Random.Range(-varianceButton, varianceButton);

            float timeMax = Time.time + frequencyButton + vari;
            while (Time.time < timeMax)
                yield return null;

            nbrBPressed++;

            // Sent as a 0..1 fraction, e.g. 1/3, 2/3, then 1 for three buttons. The float cast
            // prevents integer division.
            player.CallCmdSetProgress((float)nbrBPressed / nbrButtons);
        }

        StartShoot(0);
    }

    public void StartPrisonMG(int nbrLocks)
    {
        // Same per-step split as the button game. delayPrison is added to the shot once every lock
        // is open.
        frequencyPrison = GetValueAdjusted(worstFrequencyPrison, bestFrequencyPrison) / nbrLocks;
        variancePrison = GetValueAdjusted(worstVariancePrison, bestVariancePrison);

        StartCoroutine(MgPrison(nbrLocks));
    }

    IEnumerator MgPrison(int nbrLocks)
    {
        int nbrLocksUnlocked = 0;
        while (nbrLocksUnlocked < nbrLocks)
        {
            float vari = Random.Range(-variancePrison, variancePrison);

            float timeMax = Time.time + frequencyPrison + vari;

            while(Time.time < timeMax)
                yield return null;


            nbrLocksUnlocked++;
            player.CallCmdSetProgress((float)nbrLocksUnlocked / nbrLocks);
        }

        StartShoot(delayPrison);
    }

    public void StartShakeMG(int shakeNeeded)
    {
        // Total shake time is divided by shakeNeeded to get the gap between counted shakes.
        frequencyShake = GetValueAdjusted(worstFrequencyShake, bestFrequencyShake) / shakeNeeded;
        varianceShake = GetValueAdjusted(worstVarianceShake, bestVarianceShake);

        StartCoroutine(MgShake(shakeNeeded));
    }
    IEnumerator MgShake(int shakeNeeded)
    {
        int nbrShakes = 0;
        while (nbrShakes < shakeNeeded)
        {
            float vari = Random.Range(-varianceShake, varianceShake);

            float timeMax = Time.time + frequencyShake + vari;

            while (Time.time < timeMax)
                yield return null;


            nbrShakes++;
            player.CallCmdSetProgress((float)nbrShakes / shakeNeeded);
        }

        StartShoot(delayShake);
    }





    public void StartHorseMG(HorsePlayer horse, float endPos)
    {
        // Not divided: this is the gap between boosts, repeated until the horse passes endPos.
        frequencyHorse = GetValueAdjusted(worstFrequencyHorse, bestFrequencyHorse);
        varianceHorse = GetValueAdjusted(worstVarianceHorse, bestVarianceHorse);

        StartCoroutine(MgHorse(horse, endPos));
    }
    IEnumerator MgHorse(HorsePlayer horse, float endPos)
    {
        // Position is checked only between boosts, so a wait always comes before the first Boost.
        while (horse.rb.position.x < endPos)
        {
            float vari = Random.Range(-varianceHorse, varianceHorse);

            float timeMax = Time.time + frequencyHorse + vari;

            while (Time.time < timeMax)
                yield return null;

            horse.Boost();
        }

        StartShoot(delayHorse);
    }
}
