// Stands in for the OneSignal notification plug-in: the two nested types the platform interface names.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { }

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
