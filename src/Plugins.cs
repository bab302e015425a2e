using UnityEngine;
using System.Collections;

public class Plugins : Singleton<Plugins>
{

    bool bPlayServiceEnd = false;
    bool bBillingEnd = false;
    bool bFaceBookEnd = false;
    bool bNotificationEnd = false;
    [System.NonSerialized]
    public PluginBilling   Billing;
	[System.NonSerialized]
    public PluginPlayService PlayService;
	[System.NonSerialized]
    public PluginNotification Notification;
	[System.NonSerialized]
    public PluginSocial Social;
    [System.NonSerialized]
	public PluginAdMob AdMob;
    
    void Awake()
    {
        Transform tr = transform;

        GameObject gameObject = AndroidInAppPurchaseManager.instance.gameObject;
        gameObject.transform.parent = tr;
        Billing = gameObject.AddComponent<PluginBillingAOS>();

        gameObject = GooglePlayManager.instance.gameObject;
        gameObject.transform.parent = tr;
        PlayService = gameObject.AddComponent<PluginPlayServiceAOS>();

		gameObject = GooglePlayConnection.instance.gameObject;
        gameObject.transform.parent = tr;

		gameObject = GoogleCloudMessageService.instance.gameObject;
        gameObject.transform.parent = tr;
        Notification = gameObject.AddComponent<PluginNotificationAOS>();

		gameObject = new GameObject("Social");
        gameObject.transform.parent = tr;
        Social = gameObject.AddComponent<PluginSocialAOS>();

        gameObject = AndroidAdMobController.instance.gameObject;
        gameObject.transform.parent = tr;
        AdMob = gameObject.AddComponent<PluginAdMobAOS>();

        if(GameInstanse.Instance.mode == MODE_STATE.GAME_MODE)
            Billing.Init();
    }

    public void PlayServiceEnd()
    {
        StopCoroutine("stop");

        Debug.Log("PlayserviceEnd");
        if(bPlayServiceEnd == true)
            return;
        bPlayServiceEnd = true;
        
        Social.Init();
    }

    public void BillingEnd()
    {
        Debug.Log("BillingEnd");
        if(bBillingEnd == true)
            return;
        bBillingEnd = true;
        
        StartCoroutine("stop");
        PlayService.Init();
    }

    protected IEnumerator stop()
    {
        yield return new WaitForSeconds(8.0f);
        PlayServiceEnd();
    }
    
    public void FaceBookEnd()
    {
        Debug.Log("FaceBookEnd");
        if(bFaceBookEnd == true)
            return;
        bFaceBookEnd = true;

        Notification.Init();
    }

    public void NotificationEnd()
    {
        Debug.Log("NotificationEnd");
        if(bNotificationEnd == true)
            return;
        bNotificationEnd = true;

		AdMob.Init();
        IntroManager.flag = true;
    }
}
