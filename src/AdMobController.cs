using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Loads and shows the interstitial ad; its loaded and closed events tell GameController that the
/// ad is ready and that it has finished.
/// </summary>
public class AdMobController : MonoBehaviour {

	public static AdMobController control;

	public string interstitialUnitId;

	private InterstitialAd interstitial;

	void Awake()
	{
		if(control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		else if(control != this)
		{
			Destroy(gameObject);
		}
	}

	public void RequestAd()
	{
		if(interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(interstitialUnitId);
		interstitial.AdLoaded += HandleAdLoaded;
		interstitial.AdClosed += HandleAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowAd()
	{
		if(interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}

	void HandleAdLoaded(object sender, EventArgs args)
	{
		GameController.control.AdMobReady = true;
	}

	void HandleAdClosed(object sender, EventArgs args)
	{
		GameController.control.AdMobFinished = true;
	}
}
