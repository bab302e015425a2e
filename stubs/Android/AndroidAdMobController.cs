// Stands in for the Android banner/interstitial ad plug-in object: keeps the banner and interstitial state
// and counts the interstitials shown.
using UnityEngine;

public class AndroidAdMobController : MonoBehaviour
{
	static AndroidAdMobController _instance;
	public bool inited;
	public bool bannerCreated;
	public bool bannerVisible;
	public bool interstitialLoaded;
	public int interstitialsShown;

	public static AndroidAdMobController instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("AndroidAdMobController").AddComponent<AndroidAdMobController>();
			return _instance;
		}
	}

	public void Init()
	{
		inited = true;
	}

	public void CreateBanner()
	{
		bannerCreated = true;
		bannerVisible = true;
	}

	public void ShowBanner()
	{
		bannerVisible = bannerCreated;
	}

	public void HideBanner()
	{
		bannerVisible = false;
	}

	public void LoadInterstitial()
	{
		interstitialLoaded = true;
	}

	public void ShowInterstitial()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		interstitialsShown++;
	}
}
