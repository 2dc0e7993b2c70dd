/*
 * Drives one racer's horse: HorseRace calls Setup right after spawning it, and while the race is
 * on each physics step keeps the horse at least at minimum speed, updates its progress bar and
 * scales its run animation; Boost adds a short forward push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HorsePlayer : MonoBehaviour
{
    [HideInInspector]
	public Rigidbody2D rb;
	[HideInInspector]
	public Player player;

	[HideInInspector]
	public Slider progressBar;

	float raceEndPosInv;
	public GameObject character;
	public Transform gunHolder;
	public Animator horseAnim;

	HorseRace horseRace;

	[HideInInspector]
	public bool isLocal;

	float minSpeedInv;

    private void Start()
    {
		raceEndPosInv = 1f / ((HorseRace)DuelManager.instance.currentMG).raceEndPos;
		rb = GetComponent<Rigidbody2D>();
	}

    public void Setup(HorseRace hr, Player p)
    {
		horseRace = hr;
		player = p;
		player.horse = this;

		minSpeedInv = 1f / horseRace.minSpeed;
	}


    void FixedUpdate()
    { 
		if (!horseRace.isPlaying)
		{
            // Only a stopped or backward-moving horse has its animation speed reset to 1.
            if (rb.velocity.x <= 0) horseAnim.speed = 1;
            horseAnim.SetBool("isRunning", false);
            
            return;
		}

		if(rb.velocity.x < horseRace.minSpeed)
        {
			// This replaces the whole velocity with a rightward one of exactly minSpeed.
			rb.velocity = Vector2.right * horseRace.minSpeed;
		}

		// The bar reads 0 at the origin and 1 at raceEndPos.
		progressBar.value = rb.position.x * raceEndPosInv;

		UpdateAnimSpeed();
	}


	public void Boost()
    {
		StartCoroutine(BoostOT());
    }

	IEnumerator BoostOT()
    {
		float boostLenght = 0.25f;
		float stopTime = Time.time + boostLenght;
		// Spread over 0.25 s, boost times each step's deltaTime adds up to about buttonForce; for
		// example, buttonForce 2 gives 8 per second.
		float boost = horseRace.buttonForce / boostLenght;

		

		while (Time.time < stopTime)
		{
			rb.AddForce((Vector2.right * boost) * Time.deltaTime);
			yield return new WaitForFixedUpdate();
		}
	}

	public void UpdateAnimSpeed()
    {
		// At minSpeed this gives 1, at twice minSpeed 1.5, and at rest 0.5.
		float speed = (rb.velocity.x * minSpeedInv * 0.5f) + 0.5f;
		horseAnim.speed = speed;
    }
}
