/*
 * Shows a message panel for four seconds: Awake registers it as Config.myToast and hides it,
 * showToast fills in the text and shows it, and Update counts down and hides it again.
 */
using UnityEngine;

using UnityEngine.UI;

public class Toast : MonoBehaviour {

	Text toastText;

	// Use this for initialization
	void Awake () {
		
		toastText = GetComponentInChildren<Text>();

		Config.myToast = gameObject.GetComponent<Toast>();
		gameObject.SetActive(false);

		count = 0;
	}

	float count;
	// Update is called once per frame
	void Update () {

		if (count > 0)
		{
			count -= Time.deltaTime;
			if (count <= 0)
			{
				count = 0;
				gameObject.SetActive(false);
			}
		}
	}

	public void showToast(string msg)
	{
		count = 4;
		toastText.text = msg;
		gameObject.SetActive(true);
	}
}
