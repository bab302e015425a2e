// Stands in for the Android in-app billing plug-in object. The store answers "not paid" to every purchase;
// only a test's own call (TestPays = true) makes it pay. Owned is what the store reports as bought.
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : MonoBehaviour
{
	public static bool TestPays;
	public static List<string> Owned = new List<string>();

	static AndroidInAppPurchaseManager _instance;
	System.Action<List<string>> connecting;

	public static AndroidInAppPurchaseManager instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("AndroidInAppPurchaseManager").AddComponent<AndroidInAppPurchaseManager>();
			return _instance;
		}
	}

	// The store connects and lists the owned items on the next frame, as the device answers later.
	public void Connect(System.Action<List<string>> done)
	{
		connecting = done;
	}

	void Update()
	{
		if (connecting == null) return;
		System.Action<List<string>> done = connecting;
		connecting = null;
		done(Owned);
	}

	public bool Purchase(string sku)
	{
		if (TestPays) Owned.Add(sku);
		return TestPays;
	}
}
