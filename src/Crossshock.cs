/*
 * Persistent singleton that, on Start, reads the Android device id through JNI into
 * GameInstanse.Instance.crossshockUserkey. It then posts that id with an app key field to a remote
 * endpoint. bInit becomes true once the request finishes, whether or not it succeeded.
 */
using UnityEngine;
using System.Collections;

public class Crossshock : Singleton<Crossshock> {

	[HideInInspector]
	public bool bInit;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject resolver = activity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		GameInstanse.Instance.crossshockUserkey = secure.CallStatic<string>("getString", resolver, "android_id");
		startcrossshock();
	}

	public void startcrossshock()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserKey", GameInstanse.Instance.crossshockUserkey);
		form.AddField("AppKey", "YOUR_APP_KEY");
		StartCoroutine(gamestart(form));
	}

	public IEnumerator gamestart(WWWForm wform)
	{
		WWW www = new WWW("http://crossshock.com:9696/Client/GameStart.aspx", wform);
		yield return www;
		www.Dispose();
		bInit = true;
	}
}
