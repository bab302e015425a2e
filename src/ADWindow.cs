/*
 * Drives the brick-destruction reward panel and the ad-video countdown on the result screens. Each
 * FixedUpdate first calls flotteryad. That call shows either the active or the grey reward panel,
 * comparing the destroyed-brick count with the threshold for DestoryGiftLv. The same tick then
 * blinks the active panel's sprite and updates the video timer. When the threshold is met,
 * lotteryadclose resets the count, grants the ball for the current level, raises the level and
 * saves both. fadlottery links the two: it is set when a panel is shown and cleared by
 * lotteryadclose and OnEnable.
 */
using UnityEngine;

public class ADWindow : MonoBehaviour
{
	// ベルが生まれてギフト広告
	public GameObject giftad;
	
	// ベルが生まれて抽選広告
	public GameObject lotteryad;

	// ベルティッド生まれて新規開始ギフト広告
	public GameObject bellgiftad;

	// ベルティッド生まれて新規開始抽選広告
	public GameObject belllotteryad;

	// ベルグレー抽選広告
	public GameObject belllotteryadgray;

	// ベルボール広告
	public GameObject video;

	public GameObject videogo;
	
	public UISprite lotteryadsprite;

	// ベルボール時間
	public UILabel time;
	
	// 壊したブローグラーファベット
	public UILabel destorylabel;

	// ベルグレーファベット
	public UILabel destorylabelgray;
	
	// 壊したブロックの値の時変わったメントグラブル
	public UILabel destorymentlabel;

	// グレーなたオンた時変わったメントグラブル
	public UILabel destorymentlabelgray;

	// 時間計算
	float hr, min, sec;
	/// <summary>
	/// ftime is shared by the reward sprite blink and the videogo blink, and whichever fires resets
	/// it to 0.
	/// </summary>
	float ftime,fftime;
	int videocoin;

	// 抽選広告はテスト中
	bool fadlottery;

	// 抽選広告はテスト中
	bool fadgift;

	bool flag;

	/// <summary>
	/// Brick thresholds indexed by DestoryGiftLv. Level 0 needs 0, so its reward is met at once,
	/// and level 2 needs 100.
	/// </summary>
	int[] destorybrick = new int[16]{ 0, 50, 100, 150, 200, 300, 400, 500, 600, 700, 800, 900, 1000,3000,5000,10000};

	/// <summary>
	/// Ball number granted at each level, using the same index as destorybrick: clearing level 2
	/// grants ball 5.
	/// </summary>
	int[] ballgift = new int[16]{ 0, 2, 5, 7, 12, 23, 28, 33, 36, 39, 46, 50, 54,61,64,76};

	void OnEnable()
	{
		// 광고 창 안보이게
		giftad.SetActive(false);

		// 광고 창 안보이게
		lotteryad.SetActive(false);

		// 광고 창 안보이게
		bellgiftad.SetActive(false);

		// 광고 창 안보이게
		belllotteryad.SetActive(false);

		belllotteryadgray.SetActive(false);

		// 광고 창 안보이게
		video.SetActive(false);

		// Lets flotteryad show a panel again on the next FixedUpdate.
		fadlottery = false;
	}

	void OnDisable(){
		flag = false;
	}
	
	/// <summary>
	/// よく抽選広告
	/// </summary>
	public void flotteryad()
	{
		if (fadlottery) {
			return;
		}
		// Levels above 15 have no entry in either table, so no panel is shown.
		if (GameInstanse.Instance.DestoryGiftLv>15) {
			return;
		}
		// A panel appears only over the stage result window or one of the two popups, and not
		// while the master result window or the shop is open.
		if (!UIManager.manager.masterModeResultWindow.gameObject.activeSelf)
		{
			if(!UIManager.manager.pongShopWindow.gameObject.activeSelf)
			{
				if(UIManager.manager.stageModeResultWindow.gameObject.activeSelf || UIManager.manager.stageModeResultWindowPopup.gameObject.activeSelf || UIManager.manager.masterModeResultWindowPopup.gameObject.activeSelf)
				{
					// Set before a panel is chosen, so later ticks return at once until
					// lotteryadclose or OnEnable clears it.
					fadlottery = true;
					if (GameInstanse.Instance.DestoryGiftCont >= destorybrick [GameInstanse.Instance.DestoryGiftLv]) {
						// よく使うボタン 広告
						int curGiftCont = destorybrick [GameInstanse.Instance.DestoryGiftLv];
						belllotteryad.SetActive (true);
						destorylabel.text = string.Format ("{0} / {1}", curGiftCont, curGiftCont);
						destorymentlabel.text = string.Format(StringDataManager.Manager.menuStringData[173], curGiftCont);
					} else {
						
						// よく使うボタン 広告 グレー
						belllotteryadgray.SetActive (true);
						
						int curGiftCont = destorybrick [GameInstanse.Instance.DestoryGiftLv];
						// For example, level 2 with 40 bricks destroyed reads "40 / 100".
						destorylabelgray.text = string.Format("{0} / {1}", GameInstanse.Instance.DestoryGiftCont, curGiftCont);
						destorymentlabelgray.text = string.Format(StringDataManager.Manager.menuStringData[179], curGiftCont);
					}
				}
				
			}
		}
	}

	public void setflag(){
		flag = false;
	}
	
	void FixedUpdate(){
		// 抽選広告
		flotteryad ();
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so ftime advances by that
		// step on each call.
		float deltaTime = Time.deltaTime;
		ftime += deltaTime;
		fftime += deltaTime;
		
		if (belllotteryad.gameObject.activeSelf) {
			// Swaps the sprite between line2 and line3 every half second while the active panel is
			// shown.
			if(ftime > 0.5f)
			{
				ftime = 0.0f;
				if(lotteryadsprite.spriteName == "line2")
				{
					lotteryadsprite.spriteName = "line3";
				}
				else
				{
					lotteryadsprite.spriteName = "line2";
					
				}
			}
		}
		
		// 現在の時間がゲージに掛かった時間から少なければ
		if (video.activeSelf) {
			// Seconds left, from RankServer. For example, 3725 gives min 62.08, sec 5 and hr 1.03,
			// then min 2.08, and the integer casts display 01:02:05.
			sec = Singleton<RankServer>.Inst.getAdtime();
			if (sec >=0) {
				if(videogo.activeSelf)
				{
					videogo.SetActive(false);
				}
				// 동영상 비행기시간
				min = (sec / 60);
				sec = (sec % 60);
				hr = min / 60;
				min = min % 60;
				
				System.TimeSpan timeremaining = new System.TimeSpan((int)hr, (int)min, (int)sec);
				time.text = timeremaining.ToString();
			} else {
				// 廃棄
				time.text = "";
				
				// With no time left, the label is cleared and videogo blinks every half second.
				if(ftime > 0.5f)
				{
					ftime = 0.0f;
					if(videogo.activeSelf)
					{
						videogo.SetActive(false);
					}
					else
					{
						videogo.SetActive(true);
					}
				}
				
			}
		}
	}
	public void lotteryadclose(){
		GameInstanse.Instance.adlottery = false;

		fadlottery = false;
		// The threshold is checked again, so closing the grey panel only clears fadlottery.
		if (GameInstanse.Instance.DestoryGiftCont >= destorybrick [GameInstanse.Instance.DestoryGiftLv]) {
			GameInstanse.Instance.DestoryGiftCont = 0;
			GameCtrlManager.manager.SaveDestorycount();
			GameInstanse.Instance.isbrickgift = true;
			
			// 当選されます
			int tmpball= ballgift[GameInstanse.Instance.DestoryGiftLv];
			gift tmpgift = new gift();
			tmpgift.no = tmpball;
			tmpgift.flag = false;
			Singleton<RankServer>.Inst.getball(tmpball);
			// 바꾸기
			UIManager.manager.Ontimegift(tmpgift);
			UIManager.manager.pongShopWindow.SetPosition(tmpball);
			GameInstanse.Instance.DestoryGiftLv++;
			GameCtrlManager.manager.SaveDestoryLv();
		}
	}
}
