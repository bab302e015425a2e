// Stands in for the Android push-notification plug-in object: registering the device succeeds.
using UnityEngine;

public class GoogleCloudMessageService : MonoBehaviour
{
	static GoogleCloudMessageService _instance;

	public static GoogleCloudMessageService instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("GoogleCloudMessageService").AddComponent<GoogleCloudMessageService>();
			return _instance;
		}
	}

	public void Register() { }
}
