/*
 * Android form of PluginAdMob: each override hands straight to the AndroidAdMobController
 * instance, with nothing of its own added or kept.
 */
using UnityEngine;

public class PluginAdMobAOS : PluginAdMob
{
	public override void Init()
	{
		AndroidAdMobController.instance.Init();
	}

	public override void Create()
	{
		AndroidAdMobController.instance.CreateBanner();
	}

	public override void showbanner()
	{
		AndroidAdMobController.instance.ShowBanner();
	}

	/// <summary>
	/// A no-ads purchase calls this; it hides the banner through HideBanner.
	/// </summary>
	public override void closebanner()
	{
		AndroidAdMobController.instance.HideBanner();
	}

	public override void LoadInterstitial()
	{
		AndroidAdMobController.instance.LoadInterstitial();
	}

	public override void ShowInterstitial()
	{
		AndroidAdMobController.instance.ShowInterstitial();
	}
}
