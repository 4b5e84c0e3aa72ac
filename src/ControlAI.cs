/*
 * Keeps AI cars inactive until the player comes within each car's waitBeginDist, then destroys a
 * car 5 seconds after its AnglePlayer passes 120°, once it is behind the player.
 */
using UnityEngine;

public class ControlAI : MonoBehaviour
{
	public AIMain[] allAI;
	private Transform myPlayer;
	
	void Awake ()
	{
		myPlayer = GameObject.Find("Player").transform;
	}

	private void Start()
	{
		for (int i = 0; i < allAI.Length; i++)
			allAI[i].gameObject.SetActive(false);
	}

	private void Update()
	{
		for (int i = 0; i < allAI.Length; i++)
		{
			if (allAI[i] == null) continue;

			if (!allAI[i].gameObject.activeSelf)
			{
				if (Utils.DistanceFast(myPlayer.position, allAI[i].transform.position) < allAI[i].waitBeginDist)
					allAI[i].gameObject.SetActive(true);
			}
			else
			{
				// AIMain refreshes AnglePlayer only when waitBeginDist is above 0.
				if (allAI[i].AnglePlayer > 120)
					Destroy(allAI[i].gameObject, 5);
			}
		}
	}
}
