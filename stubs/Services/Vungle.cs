// Stands in for the Vungle ad plug-in: a video "plays" at once to its end (the app pauses and resumes
// around it, as on a device) and onAdEndedEvent fires. A test sets Vungle.refuse to make it unavailable.
using System;
using UnityEngine;

public static class Vungle
{
	public static bool refuse;
	public static event Action onAdEndedEvent;

	// Nothing to set up.
	public static void init(string androidAppId, string iosAppId) { }

	public static bool isAdvertAvailable()
	{
		return !refuse;
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		if (refuse) return;
		Host.Pause(true);
		Host.Pause(false);
		if (onAdEndedEvent != null) onAdEndedEvent();
	}
}
