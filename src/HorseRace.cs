/*
 * Runs the horse-race minigame. Start spawns one horse per player and attaches the camera, gun and
 * background card to the local player's horse. It then plays an intro camera animation and reports
 * when that finishes. StartMiniGame shows a tap button and starts the race coroutine, and each
 * press boosts the local horse and lights another button. Once the local horse passes raceEndPos,
 * the camera eases onto the shooting minigame's gun view and the duel manager is told the minigame
 * ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HorseRace : MiniGame
{
	[Header("MiniGame")]
    public GameObject horsePrefab;
	HorsePlayer horse;

	HorsePlayer[] horses;

	public float raceEndPos;
	public float distanceBetweenHorses;

	public Transform startHorseTransform;

	public float buttonForce;
	public float minSpeed;
	public Button[] buttons;
	public Transform[] BackGroundSets;

	[HideInInspector]
	public bool isPlaying;

	public Transform bgCard;
	public Transform defaultCamPos;

	protected override void Start()
    {
		base.Start();
		int n;

		if (DuelManager.instance.groupPlay)
        {
			n = DuelManager.instance.player.id;
		}
        else
        {
			n = DuelManager.instance.player.index;
		}

		horses = new HorsePlayer[DuelManager.instance.players.Count];

		int hCount = DuelManager.instance.players.Count;

        for (int i = 0; i < hCount; i++)
        {

			Player p = DuelManager.instance.players[i];

			GameObject hP = Instantiate(horsePrefab, Vector3.zero, Quaternion.identity);
			HorsePlayer h = hP.GetComponent<HorsePlayer>();

			h.transform.SetParent(transform);
			horses[i] = h;

			// Horses line up along z, distanceBetweenHorses apart; for example, the third horse
			// sits at twice that distance.
			h.transform.position = startHorseTransform.position + (Vector3.forward * distanceBetweenHorses * i);
            h.transform.rotation = startHorseTransform.rotation;

			CharInfo.instance.SetCharNSkin(h.character, p);

			h.progressBar = p.progressBar;
			h.Setup(this, p);

            if (p.isLocalPlayer)
            {
				camHolder.SetParent(h.transform);
				// Zeroing local z puts the camera in the local horse's lane while keeping its x
				// and y offset.
				camHolder.transform.localPosition = new Vector3(camHolder.transform.localPosition.x, camHolder.transform.localPosition.y, 0);

				// The gun rides on the local horse and is switched on once the race ends.
				Transform gT = GetComponent<GunPlacer>().gunTransform;
				gT.SetParent(h.gunHolder);
				gT.localPosition = Vector3.zero;
				gT.localRotation = Quaternion.identity;

				h.isLocal = true;
				horse = h;

				bgCard.SetParent(h.transform);

				defaultCamPos.SetParent(h.transform);
				defaultCamPos.transform.localPosition = new Vector3(defaultCamPos.transform.localPosition.x, defaultCamPos.transform.localPosition.y, 0);
			}

        }

		// The coroutine aims at the local horse, so a local player must have been found in the
		// loop above.
		StartCoroutine(WaitForCinEnd());


	}

	IEnumerator WaitForCinEnd()
    {
        Animator anim = camHolder.GetComponent<Animator>();
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
			// Holding Space or laying the device face down fast-forwards the intro animation.
			if(Input.deviceOrientation == DeviceOrientation.FaceDown || Input.GetKey(KeyCode.Space))
				anim.speed = 1000;

			camHolder.LookAt(horse.character.transform.position + Vector3.up * 0.3f);
			yield return null;
		}

		camHolder.LookAt(horse.character.transform.position + Vector3.up * 0.3f);
		// Disabling the Animator stops it driving camHolder, so the race coroutine can move it.
		anim.enabled = false;

		DuelManager.instance.FinishedCinematic();
	}

    public override void StartMiniGame()
    {
		base.StartMiniGame();

		int n = Random.Range(0, buttons.Length - 1);

		buttons[n].gameObject.SetActive(true);

		StartCoroutine(MiniGame());

		if (DuelManager.instance.aiPlay)
		{
			// The AI always drives the horse in slot 1.
			DuelManager.instance.aiPlayer.StartHorseMG(horses[1], raceEndPos);
		}

	}

	IEnumerator MiniGame()
    {
		isPlaying = true;

        foreach (HorsePlayer item in horses)
		{
			item.horseAnim.SetBool("isRunning", true);
		}

		Vector3 previousPos = camHolder.position;

		// Once detached from the horse, the camera trails defaultCamPos, which still rides on the
		// horse.
		camHolder.SetParent(transform);
		camHolder.rotation = defaultCamPos.rotation;

		while (horse.rb.position.x < raceEndPos)
		{
			Vector3 destinationPos = defaultCamPos.position + (Vector3.right * 1.75f);

			// SmoothDamp's velocity is rebuilt from the last step's move, because the variable is
			// declared inside the loop and does not carry over.
			Vector3 velocityPos = (camHolder.position - previousPos) / Time.deltaTime;
			previousPos = camHolder.position;

			float speedPos = 0.05f;

			camHolder.position = Vector3.SmoothDamp(camHolder.position, destinationPos, ref velocityPos, speedPos);

			yield return new WaitForFixedUpdate();
		}

		foreach (Button item in buttons)
        {
			item.gameObject.SetActive(false);
        }

		DuelManager.instance.shootMG.gun.gameObject.SetActive(true);

		float time = 0;
		float maxTime = 0.5f;
		float maxTimeInv = 1f / maxTime;

		Transform endPos = DuelManager.instance.shootMG.gun.camViewUp;

		Vector3 startPos = camHolder.localPosition;
		Quaternion startRot = camHolder.rotation;

		Debug.Log(startPos + camHolder.parent.position + " " + startPos + " " + camHolder.parent.position);

		while(time < maxTime)
        {
			// perc runs from 0 to 1 over 0.5 s with quadratic ease in and out; time grows after
			// the yield, so the first frame uses 0.
			float perc = Easing.Quadratic.InOut(time * maxTimeInv);
			camHolder.position = Vector3.Lerp(startPos + camHolder.parent.position, endPos.position, perc);
			camHolder.rotation = Quaternion.Slerp(startRot, endPos.rotation, perc);

			yield return null;
			time += Time.deltaTime;
        }

        // Snaps to the exact target, because the last eased frame stops short of 1.
        camHolder.position = endPos.position;
        camHolder.rotation = endPos.rotation;

		ChangeBGPosition();

		camHolder.SetParent(horse.transform);

		DuelManager.instance.MiniGameFinished();
	}

	public void OnPressButton(int index)
    {
		buttons[index].gameObject.SetActive(false);
		// Integer Random.Range excludes its upper bound, so n starts in 0..Length-2, and bumping a
		// match by one keeps it in range and different from the pressed button; for example, with
		// 4 buttons, pressing 2 and drawing 2 lights button 3.
		int n = Random.Range(0, buttons.Length - 1);
		if (n == index) n++;

		buttons[n].gameObject.SetActive(true);

		horse.Boost();

		// The boost is also reported through the player's CallCmdOnBoost.
		horse.player.CallCmdOnBoost();
	}

	void ChangeBGPosition()
    {
        foreach (Transform item in BackGroundSets)
        {
			// Each background set is mirrored on z and moved to z -12.5, keeping its x and y.
			item.localScale = new Vector3(1, 1, -1);
			item.position = new Vector3(item.position.x, item.position.y, -12.5f);
		}
    }

	public override void Died()
	{
		// Clearing isPlaying makes every HorsePlayer stop enforcing minimum speed and updating its
		// progress bar.
		isPlaying = false;
        foreach (Button item in buttons)
        {
			item.gameObject.SetActive(false);
        }
	}
}
