// Stands in for the Unity Ads plug-in: a rewarded video "plays" at once to its end (the app pauses and
// resumes around it, as on a device). A test sets Advertisement.refuse to make it not ready / fail.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool refuse;

		// Nothing to set up.
		public static void Initialize(string appId, bool testMode) { }

		public static bool isReady(string zoneId)
		{
			return !refuse;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (!refuse)
			{
				Host.Pause(true);
				Host.Pause(false);
			}
			if (options != null && options.resultCallback != null)
				options.resultCallback(refuse ? ShowResult.Failed : ShowResult.Finished);
		}
	}
}
