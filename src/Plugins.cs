/*
 * Builds the Android plugin set at startup, then starts the services one after another through
 * completion callbacks. Awake moves each plugin manager's GameObject under this singleton and
 * attaches the matching Android component. Billing is started only in game mode. After that the
 * callbacks chain the rest: BillingEnd starts play services, PlayServiceEnd starts social,
 * FaceBookEnd starts notifications, and NotificationEnd starts ads and sets IntroManager.flag.
 * Each callback checks its own bool, so a repeated call returns early.
 */
using UnityEngine;
using System.Collections;

public class Plugins : Singleton<Plugins>
{

    /// <summary>
    /// One-shot flags: once a flag is set, the matching End callback returns at once, so a late or
    /// duplicate platform callback cannot start the next service twice.
    /// </summary>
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

        // Each manager is parented under this object so they share one hierarchy.
        // GooglePlayConnection is reparented but gets no wrapper component.
        GameObject pluginObject = AndroidInAppPurchaseManager.instance.gameObject;
        pluginObject.transform.parent = tr;
        Billing = pluginObject.AddComponent<PluginBillingAOS>();

        pluginObject = GooglePlayManager.instance.gameObject;
        pluginObject.transform.parent = tr;
        PlayService = pluginObject.AddComponent<PluginPlayServiceAOS>();

		pluginObject = GooglePlayConnection.instance.gameObject;
        pluginObject.transform.parent = tr;

		pluginObject = GoogleCloudMessageService.instance.gameObject;
        pluginObject.transform.parent = tr;
        Notification = pluginObject.AddComponent<PluginNotificationAOS>();

		pluginObject = new GameObject("Social");
        pluginObject.transform.parent = tr;
        Social = pluginObject.AddComponent<PluginSocialAOS>();

        pluginObject = AndroidAdMobController.instance.gameObject;
        pluginObject.transform.parent = tr;
        AdMob = pluginObject.AddComponent<PluginAdMobAOS>();

        // Outside game mode, billing init is skipped here, so this Awake does not start the chain.
        if(GameInstanse.Instance.mode == MODE_STATE.GAME_MODE)
            Billing.Init();
    }

    public void PlayServiceEnd()
    {
        // Cancels the eight-second fallback so that a real completion and the timeout do not both
        // go on. The bool check below also covers the case where the timeout fires first.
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
        
        // The timeout is started by string name so that PlayServiceEnd can stop it by the same
        // name. If play services never report back, the chain goes on after eight seconds.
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
