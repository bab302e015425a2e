// Stands in for the Android play-service sign-in plug-in object: signing in succeeds.
using UnityEngine;

public class GooglePlayConnection : MonoBehaviour
{
	static GooglePlayConnection _instance;
	public bool isConnected;

	public static GooglePlayConnection instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("GooglePlayConnection").AddComponent<GooglePlayConnection>();
			return _instance;
		}
	}

	public void Connect()
	{
		isConnected = true;
	}
}
