// Stand-in for the ad service's controller (on the object named "Admob"): a banner flag and an interstitial slot.
using UnityEngine;

public class AdmobController : MonoBehaviour {

	public bool bannerShown;
	public bool interstitialLoaded;
	public int interstitialsShown;

	public void showAd () {
		bannerShown = true;
	}

	public void hideAd () {
		bannerShown = false;
	}

	public bool isAdMini () {
		return bannerShown;
	}

	public void loadInterstitial () {
		interstitialLoaded = true;
	}

	public bool isInterstitielLoaded () {
		return interstitialLoaded;
	}

	public void showInterstitial () {
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialsShown++;
	}
}
