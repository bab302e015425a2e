/*
 * Handles player rewards: the timed gift and ad cooldown timers, rewarded-video ball grants,
 * lottery draws from local tables, coupon redemption through a web form, and ball-count
 * achievements. Update advances the gift timer and the ad cooldown every frame, and small getters
 * expose that state. Rewarded video uses Vungle when an ad is available and Unity Ads otherwise;
 * both completion paths grant the pending ball through getball. Coupon redemption runs CTicket
 * inside Ticket, with a ten-second checks watchdog that finds it through the name in stopcorotine.
 * Each ball grant raises balllotterycount and calls Lotteryps.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using LitJson;

public class RankServer : Singleton<RankServer>
{
    string UserKey = string.Empty;
    bool init = false;
    /// <summary>
    /// Name of the coroutine that the watchdog stops on timeout. Ticket sets it, and the coroutine
    /// must be started by that string for StopCoroutine(string) to find it.
    /// </summary>
    private string stopcorotine = string.Empty;
    private string checkcorotine = "checks";
    /// <summary>
    /// Ball chosen in videoplay. It is kept until an ad completion handler grants it and resets it
    /// to 0.
    /// </summary>
    private int m_ballno = 0;
    /// <summary>
    /// Gift level; the gift timer in Update runs only while this is above 0.
    /// </summary>
    private int m_level = 0;
    private float m_time = 0;
    /// <summary>
    /// Seconds left in the ad cooldown. setadtime sets it to 120 and Update counts it down, so
    /// m_adshow turns true two minutes later.
    /// </summary>
    private float m_adtime = 0;
    private float m_maxtime = 0;
    private bool m_adshow = false;
    private bool m_gift = false;
    private float m_checktime = 0;

    public string getUserKey()
    {
        return UserKey;
    }

    public bool IsGift()
    {
        return m_gift;
    }

    public bool IsAdshow()
    {
        return m_adshow;
    }

    public float getAdtime()
    {
        return m_adtime;
    }

    public int getGiftLevel()
    {
        return m_level;
    }

    /// <summary>
    /// Restarts the two-minute cooldown. m_adshow stays false until Update has subtracted 120
    /// seconds of frame time.
    /// </summary>
    public void setadtime()
    {
        m_adtime = 120f;
        m_adshow = false;
    }

    void Update()
    {
        // The gift timer adds time only while the level is positive and no gift is pending. Once
        // m_time reaches m_maxtime, m_gift stays true and the timer stops. With m_maxtime at 0,
        // the first frame with a positive level sets m_gift.
        if (m_level > 0 && m_gift == false)
        {
            m_time += Time.deltaTime;
            if (m_time >= m_maxtime)
            {
                m_gift = true;
            }
        }

        // Counts down every frame with no lower limit, so m_adtime goes negative and m_adshow
        // stays true until setadtime runs.
        m_adtime -= Time.deltaTime;
        if (m_adtime <= 0)
            m_adshow = true;
    }

    /// <summary>
    /// Because m_adtime starts at 0, m_adshow becomes true on the first Update. giftreset runs
    /// first to apply the daily share reset.
    /// </summary>
    void Start()
    {
        giftreset();
        m_gift = false;
        m_adshow = false;
        m_time = 0;
        m_adtime = 0;
        UnityEngine.Advertisements.Advertisement.Initialize("UNITY_ADS_GAME_ID", false); Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID");
    }


    /// <summary>
    ///  10초 response error체크
    /// </summary>
    /// <returns></returns>
    protected IEnumerator checks()
    {
        // Runs alongside a request. If it is not stopped within ten seconds, it stops the
        // coroutine named in stopcorotine, closes the input-blocking window and the loading
        // indicator, and sets timeScale back to 1.
        yield return new WaitForSeconds(10.0f);
        StopCoroutine(stopcorotine);
        UIManager.manager .Buttonxwindow(false);

        loading(false);
        Time.timeScale = 1;
    }


    /// <summary>
    /// Stores the last reset time under IS_ONEDAY and resets sharecount once more than a day has
    /// passed. For example, saved Monday 10:00 and now Tuesday 10:01: saved minus now is about
    /// minus 24h01m, which is below minus one day, so the count resets and the new time is stored.
    /// </summary>
    public void giftreset()
    {
        //ONEDAY이벤트
        DateTime now = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        if (PlayerPrefs.HasKey("IS_ONEDAY"))
        {
            // The stored string is written with DateTime.ToString and read back with
            // DateTime.Parse, both using the current culture.
            DateTime savedDate = DateTime.Parse(PlayerPrefs.GetString("IS_ONEDAY"));
            TimeSpan minusOneDay = new TimeSpan(-1, 0, 0, 0);
            TimeSpan savedMinusNow = savedDate - now;
            if (minusOneDay > savedMinusNow)
            {
                GameInstanse.Instance.sharecount = 0;
                GameCtrlManager.manager.SaveShare();
                PlayerPrefs.SetString("IS_ONEDAY", now.ToString());
            }
        }
        else
        {
            PlayerPrefs.SetString("IS_ONEDAY", now.ToString());
        }
    }

    public void Init()
    {
        if (init == false)
        {

            init = true;
        }
    }

    /// <summary>
    /// Sends the loading indicator to whichever UI manager the current scene has. In any other
    /// scene it does nothing.
    /// </summary>
    public void loading(bool show)
    {
        if (Application.loadedLevelName == "InGameScene")
            UIManager.manager .loadingwindow(show);
        else if (Application.loadedLevelName == "Login")
            LoginUIManager.Manager.loading(show);
    }

    public void message()
    {
        //alaearm_merror
        UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
    }

    // 성공한후 뽑기 돌리는 함수
    gift getlottery()
    {
        //로컬파일에 있는 것들 로드시킨다.
        string lotCheck = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath((int)DATATYPE.DT_SYSTEM, "Lot"));
        //여기서 줄단위로 짜른다. 
        string[] lotchecktextLines = lotCheck.Split('\n');

        string[] lotdataStr = null;

        // Takes the row whose line number equals the lot counter. Column 1 of that row is the ball
        // id to grant.
        for (int i = 1; i < lotchecktextLines.Length; i++)
        {
            if (i == GameInstanse.Instance.lot)
            {
                lotdataStr = lotchecktextLines[i].Split(',');
            }
        }
        // Advances the lot cursor after reading and wraps back to 1 once the value is above 999.
        // For example, lot 1000 is used and then reset to 1.
        if (GameInstanse.Instance.lot > 999)
        {
            GameInstanse.Instance.lot = 1;
            GameCtrlManager.manager.SaveLot();
        }
        else
        {
            GameInstanse.Instance.lot++;
            GameCtrlManager.manager.SaveLot();
        }

        //로컬파일에 있는 것들 로드시킨다.
        string instring = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath((int)DATATYPE.DT_SYSTEM, "ball_table"));
        //여기서 줄단위로 짜른다. 
        string[] textLines = instring.Split('\n');

        string[] dataStr = null;

        for (int i = 1; i < textLines.Length - 1; i++)
        {
            if (i == int.Parse(lotdataStr[1]))
            {
                dataStr = textLines[i].Split(',');
            }
        }

        // A duplicate draw adds 500 gold and returns flag true, skipping the saves, the shop
        // refresh and the lottery count. A new ball is marked owned and becomes newlottery.
        if (GameInstanse.Instance.ball.Find(x => x.no == int.Parse(lotdataStr[1])).flag)
        {
            GameCtrlManager.manager.SaveAddGold(500);
            gift message = new gift();
            message.flag = true;
            message.no =int.Parse(lotdataStr[1]);
            return message;
        }
        else
        {
            int id = int.Parse(lotdataStr[1]);
            GameInstanse.Instance.newlottery = id;
            GameCtrlManager.manager.SaveNewLottery();
            GameInstanse.Instance.ball.Find(x => x.no == id).flag = true;

        }
        // Reached only for a new ball: it saves ownership, refreshes the shop, selects the ball
        // and counts it toward achievements.
        GameCtrlManager.manager.SaveBall();
        UIManager.manager.pongShopWindow.Pongshopupdate();
        UIManager.manager.pongShopWindow.OnSelect();
        GameInstanse.Instance.selectPongID = lotdataStr[1];
 

        EventManager.Manager.OnBallChange();
        GameInstanse.Instance.balllotterycount++;
        GameCtrlManager.manager.Saveballlotterycount();
        Lotteryps();

        // Flag false tells the caller the ball is new; the duplicate path returns flag true.
        gift msg = new gift();
        msg.flag = false;
        msg.no = int.Parse(lotdataStr[1]);
        return msg;
    }

    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {

        // Only Finished grants the ball. Skipped leaves m_ballno set, and Failed shows menu string
        // 83.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                // Invoke by name reports the Video achievement half a second later.
                Invoke("ReportVideo",0.5f);
                gift msg = new gift();
                msg.no = m_ballno;
                msg.flag = false;
                getball(m_ballno);
                UIManager.manager.Ontimegift(msg);
                GameInstanse.Instance.selectPongID = m_ballno.ToString();
                GameCtrlManager.manager.SaveSelectPongID();
                UIManager.manager.pongShopWindow.SetPosition(m_ballno);
                m_ballno = 0;

                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
                break;
        }
    }

    public void videoplay(int ballno)
    {
        Partytrack.sendEvent("videoball");
        m_ballno = ballno;
        // Vungle is tried first, with the Unity Ads rewardedVideoZone as the fallback. If neither
        // is ready, menu string 83 is shown and m_ballno stays set.
        if (Vungle.isAdvertAvailable())
        {
            // Subscribes just before playing. Vunglebonus removes itself, so each subscription
            // grants the ball at most once.
            Vungle.onAdEndedEvent += Vunglebonus;

            GameInstanse.Instance.isapplicationpause = true;
            Vungle.playAd(false,string.Empty,6);
        }
        else
        {
            if (UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
            {
                var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };

                GameInstanse.Instance.isapplicationpause = true;

                UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", options);
            }
            else
                UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
        }
    }

    /// <summary>
    /// Same as the Unity Ads Finished branch: grants whatever m_ballno holds, then clears it to 0.
    /// </summary>
    public void Vunglebonus()
    {
        Vungle.onAdEndedEvent -= Vunglebonus;

        Invoke("ReportVideo", 0.5f);
        gift msg = new gift();
        msg.no = m_ballno;
        msg.flag = false;
        getball(m_ballno);
        UIManager.manager.Ontimegift(msg);
        GameInstanse.Instance.selectPongID = m_ballno.ToString();
        GameCtrlManager.manager.SaveSelectPongID();
        UIManager.manager.pongShopWindow.SetPosition(m_ballno);
        m_ballno = 0;
    }

    public void ReportVideo()
    {
        Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Video);
    }

    /// <summary>
    /// Marks the ball owned and sets it as newlottery, then saves, counts it toward achievements
    /// and refreshes the shop window. After that, newlottery is overwritten with a new Pongsave's
    /// ID before OnBallChange is raised.
    /// </summary>
    public void getball(int no)
    {
        GameInstanse.Instance.newlottery = no;
        GameCtrlManager.manager.SaveNewLottery();


        Pongsave msg = new Pongsave();

        GameInstanse.Instance.ball.Find(x => x.no == no).flag = true;
        GameCtrlManager.manager.SaveBall();
        GameInstanse.Instance.balllotterycount++;
        GameCtrlManager.manager.Saveballlotterycount();
        // Calls through the singleton rather than this instance; either way Lotteryps runs.
        Singleton<RankServer>.Inst.Lotteryps();
        UIManager.manager.pongShopWindow.Pongshopupdate();
        UIManager.manager.pongShopWindow.OnSelect();

        //새로운 볼 최초선물 팝업처리
        GameInstanse.Instance.newlottery = msg.ID;

        EventManager.Manager.OnBallChange();

    }

    // 운영툴에서 발급한 쿠폰번호등록
    public void FTicket(string TicketNo)
    {
        // Blocks input and shows loading before the request. Ticket clears both when CTicket ends.
        UIManager.manager.Buttonxwindow(true);
        loading(true);
        StartCoroutine(Ticket(TicketNo));
    }

    IEnumerator Ticket(string TicketNo)
    {
        // Both coroutines are started by name so that checks can stop CTicket with
        // StopCoroutine(string).
        stopcorotine = "CTicket";
        StartCoroutine(checkcorotine);
        yield return StartCoroutine(stopcorotine, TicketNo);
        UIManager.manager.Buttonxwindow(false);
        loading(false);
    }

    IEnumerator CTicket(string TicketNo)
    {
        string url = "http://coupon-server.example:8089//MiniGame/Coupon/CouponCheck.php";
        

        WWWForm form = new WWWForm();

        // Posts the app version, the device identifier and the coupon number as form fields.
        form.AddField("AppVer", GameDefine.GAME_VERSION_CODE);
        Debug.Log(GameDefine.GAME_VERSION_CODE);

        form.AddField("DeviceKey", SystemInfo.deviceUniqueIdentifier);
        Debug.Log(SystemInfo.deviceUniqueIdentifier);

        form.AddField("CouponNo", TicketNo);
        Debug.Log(TicketNo);


        WWW www = new WWW(url, form);
        yield return www;
        // On a network error nothing is shown. Ticket clears the UI when CTicket ends, and checks
        // also clears it after ten seconds.
        if (www.error == null)
        {
            string result = www.text;
            Debug.Log("RegToWeb:" + result);

            JsonData rData = JsonMapper.ToObject(result);
            if (rData != null)
            {
                // Stops the watchdog as soon as a JSON body parses, before any status codes are
                // read.
                StopCoroutine(checkcorotine);
                loading(false);

                // The reply holds Server and Result arrays. StatusCode 1 means Result is read:
                // ResultCode 0 shows the server's message, and ResultCode 1 grants gold now and
                // stores the coupon ball for later.
                int StateCode = int.Parse(rData["Server"][0]["StatusCode"].ToString());
                if (StateCode == 1)
                {
                    int ResultCode = int.Parse(rData["Result"][0]["ResultCode"].ToString());
                    switch (ResultCode)
                    {
                        case 0:
                            UIManager.manager.ShowSytemPopupString(rData["Result"][0]["Message"].ToString());
                            break;
                        case 1:
                            UIManager.manager.CodeRegisterwindow.input.text = string.Empty;
                            UIManager.manager.CodeRegisterwindow.close();
                            int gold = int.Parse(rData["Result"][0]["Gold_Amount"].ToString());
                            int ballno = int.Parse(rData["Result"][0]["Ball_No"].ToString());
                            GameCtrlManager.manager.SaveAddGold(gold);
                            UIManager.manager.Ontimegift(Onitemgift.coin, gold);
                            // A positive ball number sets up GiftDouble to grant that ball later.
                            // nCoderegister is stored in every case.
                            if (ballno > 0)
                            {
                                GameInstanse.Instance.isCoderegister = true;
                            }
                            GameInstanse.Instance.nCoderegister = ballno;
                             
                            break;
                        default:
                            break;

                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Grants the coupon ball at most once, because isCoderegister is cleared before
    /// Coderegistergift is scheduled 0.2 seconds later.
    /// </summary>
    public void GiftDouble()
    {
        if (GameInstanse.Instance.isCoderegister)
        {
            GameInstanse.Instance.isCoderegister = false;
            Invoke("Coderegistergift", 0.2f);
        }
    }

    /// <summary>
    /// Reads and zeroes nCoderegister, then grants and shows that ball and moves the shop window to
    /// it.
    /// </summary>
    void Coderegistergift()
    {
        int ballno = GameInstanse.Instance.nCoderegister;
        GameInstanse.Instance.nCoderegister = 0;
        gift msg = new gift();
        msg.no = ballno;
        msg.flag = false;
        Singleton<RankServer>.Inst.getball(ballno);
        UIManager.manager.Ontimegift(msg);
        UIManager.manager.pongShopWindow.SetPosition(ballno);
    }

    /// <summary>
    /// Reports only when the count equals a threshold exactly, so every increment must be followed
    /// by a call. A count that passes 3, 10, 20, 30, 40, 50 or 80 without a call misses that
    /// achievement.
    /// </summary>
    public void Lotteryps()
    {
        switch (GameInstanse.Instance.balllotterycount)
        {
            case 3:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH3);
                break;
            case 10:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH10);
                break;
            case 20:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH20);
                break;
            case 30:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH30);
                break;
            case 40:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH40);
                break;
            case 50:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH50);
                break;
            case 80:
                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.BH80);
                break;

        }
    }
}
