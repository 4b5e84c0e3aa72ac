/*
 * Gathers the StarsOne pickups under this object, hides or shows them on request, and culls them
 * by player distance while no mission runs. A pickup bumps the saved found count, shows a message
 * that is cleared four seconds later, spawns an effect, plays the sound and adds three to the
 * saved star total.
 */
using UnityEngine;

public class StarsMain : MonoBehaviour {

	private StarsOne[] allStars;
	private Write myWrite;

	public Transform balloonExplode;
	private int findStars;
	
	private Transform player;
	void Awake()
	{
		allStars = gameObject.GetComponentsInChildren<StarsOne>();
		myWrite = (Write)GameObject.Find("Main Camera").GetComponent(typeof(Write));
		findStars = PlayerPrefs.GetInt("findstars", 0);
		player = GameObject.Find("Player").transform;
	}
	
	public void ActiveAllStars(bool yes)
	{
		if (yes == false)
		{
			foreach(StarsOne oneStar in allStars)
				oneStar.gameObject.SetActive(false);
		}
		else
		{
			foreach(StarsOne oneStar in allStars)
			{
				// Stars already taken stay hidden when all stars are shown again.
				if (oneStar.Available)
					oneStar.gameObject.SetActive(true);
			}
		}
	}

	public void GetOneMore(Vector3 pos)
	{
		findStars++;
		PlayerPrefs.SetInt("findstars", findStars);
		PlayerPrefs.Save();
		
		// Message
		myWrite.ecrireLimit(true, "You found 3 Bonus Stars ! (" + findStars.ToString() + " / 10)");
		
		// In 4 secondes, clear message
		Invoke("WriteClearLimit", 4);
		
		// Effect
		Instantiate(balloonExplode, pos + Vector3.up * 1, transform.rotation);
		
		// Sound
		audio.Play();
		
		// Add + 3 stars
		Config.STARS += 3;
		PlayerPrefs.SetInt("stars", Config.STARS);
		PlayerPrefs.Save();
	}
	
	void WriteClearLimit()
	{
		myWrite.ecrireLimit(false, string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Config.refreshObjectQuality == false)
			return;
		
		// Culling runs only when refreshObjectQuality is set and MissionStep is 0, so during a
		// mission visibility stays as ActiveAllStars left it.
		if (Config.MissionStep != 0)
			return;
				
		foreach(StarsOne oneStar in allStars)
		{
			if (oneStar.Available == false)
				continue;
			
			float distPlayer = Utils.DistanceFast(oneStar.transform.position, player.position);
			if (distPlayer > Config.ObjectDistance)
			{
				oneStar.gameObject.SetActive(false);
			}
			else
			{
				oneStar.gameObject.SetActive(true);
			}
		}
	}
}
