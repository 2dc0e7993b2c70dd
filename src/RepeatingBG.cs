using UnityEngine;

public class RepeatingBG : MonoBehaviour
{
	public float groundHorizontalLength;

	private Transform cam;
	public float bonusSpace;

	private int nbrSets = 2; // when player is at the beginning of the second set, we need to do a jump of two sets

	public Transform[] importantSetPosition;

	public bool isBackGround; // True if the object is the BG. Allow for lonely reposition.

    // Start is called before the first frame update
    void Start()
	{
		cam = DuelManager.instance.currentMG.camHolder;
	}

	void FixedUpdate()
	{
		// Moves once the object is more than one length plus bonusSpace behind the camera holder.
		if (transform.position.x < cam.transform.position.x - groundHorizontalLength - bonusSpace)
		{
			RepositionBackground();
		}
	}

	private void RepositionBackground()
	{
		// offset to move ahead
		Vector3 groundOffset = new Vector3(groundHorizontalLength * nbrSets, 0, 0);
		// Background objects skip the set search and always jump two lengths.
		if (isBackGround == false)
		{
			// search the point who is gonna be ahead, and move it again
			float actualXvalue = transform.position.x + groundOffset.x;
			for (int i = 0; i < importantSetPosition.Length; i++)
			{
				// Matches when the shifted x lands on a set's start or end, within float rounding. With
				// length 10, the base jump is 20. A match on set 0 adds 20 more (40 total), and
				// any other match adds 10 (30 total).
				if (Mathf.Approximately(actualXvalue, importantSetPosition[i].position.x) || Mathf.Approximately(actualXvalue, importantSetPosition[i].position.x + groundHorizontalLength))
				{
					if (i == 0)
					{
						// dirty way to say that the first set need to be moved by two sets, keeping a good scaling
						groundOffset += new Vector3(2 * groundHorizontalLength, 0, 0);
					}
					else
					{
						groundOffset += new Vector3(groundHorizontalLength, 0, 0);
					}
					break;
				}
			}
		}
		transform.position += groundOffset;
	}
}
