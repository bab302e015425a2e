/*
 * Abstract ad calls, banner and interstitial, that a platform subclass such as PluginAdMobAOS
 * carries out.
 */
using UnityEngine;

public abstract class PluginAdMob : MonoBehaviour
{
	public abstract void Init();

	public abstract void Create();

	public abstract void showbanner();

	public abstract void closebanner();

	public abstract void LoadInterstitial();

	public abstract void ShowInterstitial();
}
