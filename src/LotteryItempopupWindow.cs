/*
 * Shows the result of a lottery draw: the drawn ball, or a coin payout when that ball is already
 * owned, and grants share rewards. OnEnable rewinds every tween through allreset and hides the
 * result parts. The lottery window then calls showball, firstshowball or showmoney to reveal the
 * outcome, and showmoney schedules Onmoney for the coin animation. Sharing sets isscreenshot, and
 * OnApplicationPause stores the time the app was left under the PlayerPrefs key "screenshottime".
 * On a resume more than six seconds after that time, it grants 5000 gold while sharecount is below
 * 3.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SocialPlatforms;

public class LotteryItempopupWindow : MonoBehaviour
{	
	public AudioClip coindrop;//コインドロップ音
	public AudioClip normalItem;//ノーマルアイテム

	public AudioClip screenshotsound;//スクリーンショット音

	public GameObject ball;//ガチャから出てくる球
	public GameObject money;//お金
	public GameObject spin;//ガチャであたる玉の背景で回転するエフェクト

	public GameObject ballshadow;//球の影

	public GameObject moneylabel;//お金の画面

	public GameObject buttonleft;//左ボタン

	public GameObject sharerebone;//シェアしたら貰えるチケット画像

	public TweenScale spinTS;//スピン拡縮

	public TweenScale ballTS;//球拡縮

	public TweenScale moneyTS;//お金拡縮

	public TweenScale moneyboxTS;//お金ボックス拡縮

	public TweenAlpha spinta;//スピンTA

	public TweenAlpha boxta;//ボックスTA

	public TweenAlpha tweenAlpha;//TweenAlpha

	public TweenAlpha moneyta;//金TA

	public TweenAlpha labelta;//ラベルTA

	public UISprite uiball;//球の画像

	public UILabel ballfunctext;//球の説明テキスト

	public UISprite prevBG;

	public UILabel Top;

	public GameObject hadan;

	public TweenScale ballspinTS;//回転スピンTS

	public UITexture texture;//スクリーンショット画像
	public GameObject screenshot;//スクリーンショットプレハブ

	public GameObject Screenshotwhite;//スクリーンショット映る白いやつ

	public Camera Screencamera;//スクリーンショットを撮るカメラ

	public Transform screenx;//横位置

	public Transform screeny;//縦位置

	public TweenPosition screenshotTp;//ポジションエフェクト

	public TweenRotation screenshotTr;//ローテーションエフェクト

	/// <summary>
	/// Set by twitter before posting and consumed by the pause handler, so only a pause that
	/// follows a share records a time.
	/// </summary>
	private bool isscreenshot;

	/// <summary>
	/// Runs each time the popup opens. The share ticket stays visible only while fewer than 3 share
	/// rewards have been granted.
	/// </summary>
	void OnEnable ()
	{
		allreset ();
		ballfunctext.text = string.Empty;
		hadan.SetActive(false);
		ball.SetActive(false);

		money.SetActive(false);

		spin.SetActive(false);

		moneylabel.SetActive(false);
		Top.gameObject.SetActive(true);

		screenshot.SetActive(false);

		Screenshotwhite.SetActive(false);

		UIManager.manager.topmenuhome ();

		// LotteryItemClose removes this entry again.
		GameInstanse.Instance.backList.Add(gameObject);
		if (GameInstanse.Instance.sharecount < 3)
		{
			sharerebone.SetActive(true);
		}
		else
		{
			sharerebone.SetActive(false);
		}
	}

	/// <summary>
	/// Posts through the Facebook plugin. Setting isscreenshot first lets the pause caused by
	/// leaving the app record the share time.
	/// </summary>
	public void twitter ()
	{
		isscreenshot = true;
		GameInstanse.Instance.facebookposition = facebookposition.LotteryItempopupWindow;
		Singleton<Plugins>.Inst.Social.FBPostMessage();
	}

	/// <summary>
	/// Re-enables each alpha and scale tween and rewinds it so it replays from the start;
	/// moneyboxTS stays disabled until onlabel starts it.
	/// </summary>
	public void allreset ()
	{
		boxta.enabled = true;
		boxta.ResetToBeginning();
		spinta.enabled = true;
		spinta.ResetToBeginning();
		moneyta.enabled = true;
		moneyta.ResetToBeginning();
		tweenAlpha.enabled = true;
		tweenAlpha.ResetToBeginning();
		labelta.enabled = true;
		labelta.ResetToBeginning();
		spinTS.enabled = true;
		spinTS.ResetToBeginning();
		ballTS.enabled = true;
		ballTS.ResetToBeginning();
		moneyTS.enabled = true;
		moneyTS.ResetToBeginning();
		ballspinTS.enabled = true;
		ballspinTS.ResetToBeginning();
		screenshot.SetActive(false);
		moneyboxTS.enabled = false;
	}

	public void onlabel ()
	{
		// Called from Onmoney; the money box tween is rewound before it is enabled so it always
		// plays from its start.
		moneyboxTS.ResetToBeginning();
		moneyboxTS.enabled = true;
		Top.gameObject.SetActive(false);
		moneylabel.SetActive(true);
	}

	public void relottery ()
	{
		// SendMessage runs resetbox on the lottery window by name, making it ready for another
		// draw before this popup closes.
		UIManager.manager.lotteryWindow.SendMessage("resetbox");
		LotteryItemClose();
	}

	public void Pongshop ()
	{
		UIManager.manager.pongShopWindow.gameObject.SetActive(true);
	}

	/// <summary>
	/// Same reveal as showball, except the close button window is turned off only 1.5 seconds
	/// later, in first, together with Onfirst.
	/// </summary>
	public void firstshowball (int id)
	{
		ballspinTS.enabled = false;
		buttonleft.SetActive(true);
		ball.SetActive(true);
		spin.SetActive(true);
		boxta.enabled = false;
		spinta.enabled = false;
		// Sprite names count from zero: id 3 gives "c_2".
		uiball.spriteName = "c_"+ (id - 1);
		SoundManager.Manager.PlayOneShot(normalItem);
		Invoke("first", 1.5f);
	}

	public void first ()
	{
		UIManager.manager.Onfirst ();
		UIManager.manager.Buttonxwindow (false);
	}

	public void showball (int id)
	{
		ballspinTS.enabled = false;
		buttonleft.SetActive(true);
		ball.SetActive(true);
		spin.SetActive(true);
		boxta.enabled = false;
		spinta.enabled = false;
		uiball.spriteName = "c_"+ (id - 1);
		SoundManager.Manager.PlayOneShot(normalItem);
		UIManager.manager.Buttonxwindow (false);
	}

	/// <summary>
	/// Reveal for an already owned ball: the left button is hidden and the coin payout runs 1.15
	/// seconds later in Onmoney.
	/// </summary>
	public void showmoney (int id)
	{
		ballspinTS.enabled = false;
		SoundManager.manager.PlayOneShot(coindrop);
		Invoke ("Onmoney", 1.15f);
		ball.SetActive(true);
		uiball.spriteName = "c_"+ (id - 1);
		buttonleft.SetActive(false);
		spin.SetActive(true);
		UIManager.manager.Buttonxwindow (false);
	}

	public void Onmoney ()
	{
		// The 1000 shown here matches the 1000 gold the lottery window saves for a duplicate ball.
		UIManager.manager.topMenuWindow.SetTweenGold(1000, true);
		EventManager.Manager.Refresh ();
		onlabel ();
		ballspinTS.enabled = true;
		money.SetActive (true);
	}

	public void LotteryItemClose ()
	{
		// The activeSelf guard keeps a repeated call from removing the entry twice.
		if (gameObject.activeSelf)
		{
			GameInstanse.Instance.backList.Remove(gameObject);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Waits for the end of the frame so ReadPixels copies the fully rendered frame. It then copies
	/// the screen rectangle between the two marker transforms, shows it and posts it.
	/// </summary>
	IEnumerator WaitScreenshot() {
		yield return new WaitForEndOfFrame();
		screenshotTp.enabled = true;
		
		screenshotTr.enabled = true;

		screenshotTp.ResetToBeginning();
		
		screenshotTr.ResetToBeginning();
	
		Vector3 pos1 = Screencamera.WorldToScreenPoint (screenx.position);
		
		Vector3 pos2 = Screencamera.WorldToScreenPoint (screeny.position);
		
		int x1 = (int)pos1.x;
		
		// Both subtractions cancel, so y1 is just pos2.y; screenx marks the upper-left and screeny
		// the lower-right corner of the capture area.
		int y1 = Screen.height - (Screen.height - (int)pos2.y);
		
		int x2 = (int)pos2.x;
		
		int y2 = Screen.height - (Screen.height - (int)pos1.y);
		
		// Example: screenx at (100,800) and screeny at (500,200) give a 400 by 600 capture.
		int w = x2 - x1;
		
		int h = y2 - y1;
		
		// w and h must be positive, which holds only while screenx stays left of and above screeny
		// on screen.
		Texture2D Texs = new Texture2D( w, h, TextureFormat.RGB24, false );
		
		Texs.ReadPixels( new Rect( x1, y1, w, h), 0, 0 );

		Texs.Apply( );

		Screenshotwhite.SetActive(false);

		// The same texture goes to the social plugin and to the preview UITexture.
		Singleton<Plugins>.Inst.Social.tex = Texs;
		texture.mainTexture = Texs;
		
		screenshot.SetActive(true);

		GameInstanse.Instance.facebookposition = facebookposition.LotteryItempopupWindow;
		Singleton<Plugins>.Inst.Social.FBPostMessage();
	}
	
	public void OnScreenShotClose ()
	{
		// Closing the screenshot counts as leaving the app, so a marked share records its time.
		OnApplicationPause(true);
	}

	void OnApplicationPause (bool paused)
	{
		if(paused)
		{
			// After a share, stores when the app left the foreground so the resume branch can tell
			// whether time was spent away sharing.
			if(isscreenshot)
			{
				isscreenshot = false;
				PlayerPrefs.SetString("screenshottime", DateTime.Now.ToString());
			}
		}
		else
		{
			// An empty stored string means no share is pending. Clearing it before the time test
			// means each record is checked at most once.
			if(PlayerPrefs.HasKey("screenshottime"))
			{
				string timestr = PlayerPrefs.GetString("screenshottime");
				if(timestr.Length > 0)
				{
					PlayerPrefs.SetString("screenshottime", string.Empty);
					// Example: stored 12:00:00 gives rewardTime 12:00:06. A resume at 12:00:07
					// grants the reward; at 12:00:05 nothing is granted and the record is already
					// gone.
					TimeSpan timespan = new TimeSpan( 0, 0, 6 );
					DateTime rewardTime = DateTime.Parse(timestr).Add(timespan);
					
					DateTime now = DateTime.Now;
					if(now > rewardTime)
					{
						// sharecount is reloaded before the cap of 3 is tested. Each reward saves
						// both gold and sharecount, and the ticket image hides once the third
						// reward is granted.
						GameCtrlManager.Manager.LoadShare();
						if (GameInstanse.Instance.sharecount < 3)
						{
							GameInstanse.Instance.currentGold += 5000;
							GameCtrlManager.manager.SaveGold ();
							GameInstanse.Instance.sharecount ++;
							GameCtrlManager.manager.SaveShare ();
							if(GameInstanse.Instance.sharecount > 2)
							{
								sharerebone.SetActive(false);
							}
							UIManager.manager.Ontimegift(Onitemgift.coin, 5000);
							EventManager.Manager.Refresh();
						}
					}
				}
			}
		}
	}
}
