// Stands in for the Partytrack analytics plug-in: events go nowhere.
public static class Partytrack
{
	public static void sendEvent(string eventName) { }

	public static void sendEvent(int eventId) { }
}
