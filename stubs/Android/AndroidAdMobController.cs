// Stands in for the Android banner/interstitial ad plug-in object: there is no ad to show.
using UnityEngine;

public class AndroidAdMobController : MonoBehaviour
{
	static AndroidAdMobController _instance;

	public static AndroidAdMobController instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("AndroidAdMobController").AddComponent<AndroidAdMobController>();
			return _instance;
		}
	}

	public void Init() { }

	public void CreateBanner() { }

	public void ShowBanner() { }

	public void HideBanner() { }

	public void LoadInterstitial() { }

	public void ShowInterstitial() { }
}
