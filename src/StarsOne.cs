using UnityEngine;

/// <summary>
/// Hidden bonus star; its found state is kept in PlayerPrefs under "star-" plus ID, so IDs must be
/// unique.
/// </summary>
public class StarsOne : MonoBehaviour {

	public static System.Collections.Generic.List<StarsOne> allStars = new System.Collections.Generic.List<StarsOne>();
	
	public int ID;
	public bool Available = true;
	private StarsMain myStars;

	void Awake()
	{
		// Each star leaves this static list again when it is destroyed.
		allStars.Add(this);
		
		myStars = GameObject.Find("MainStars").GetComponent<StarsMain>();
		
		int isDone = PlayerPrefs.GetInt("star-" + ID.ToString(), 0);
		if (isDone == 0)
			Available = true;
		else
		{
			Available = false;
			gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		allStars.Remove(this);
	}

	void OnTriggerEnter(Collider check)
	{
		// Available stops a second pickup before the object is turned off.
		if (Available == false)
			return;
		
		if (check.gameObject.layer == 8)
		{
			// Tell get 3 more stars
			myStars.GetOneMore(transform.position);
			
			// Save ID as found
			PlayerPrefs.SetInt("star-" + ID.ToString(), 1);
			PlayerPrefs.Save();
			
			Available = false;
			gameObject.SetActive(false);
		}
	}
}
