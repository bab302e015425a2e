// Stands in for the OneSignal notification plug-in: the two nested types the platform interface names.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
