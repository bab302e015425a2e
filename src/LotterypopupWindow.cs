/*
 * Runs the lottery machine screen, where a draw costs 2000 gold unless a free draw is pending.
 * Lotteryboxopen checks the cost and chains Invoke calls: Onstick and image1 at 0.2 s, image2 at
 * 0.3 s, speeddown at 1.0 s, and lottery or ballgift at 2.0 s. lottery takes the "Lot" table row
 * indexed by the persisted lot counter, so results follow the table order in sequence. An unowned
 * ball is unlocked, while an owned one pays 1000 gold, and both outcomes go to the item popup.
 * resetbox returns every part to idle and is also reached from the popup through SendMessage.
 */
using UnityEngine;

public class LotterypopupWindow : MonoBehaviour
{
	public GameObject top;//トップ

	public GameObject bottom;//ボトム

	public GameObject ballbox;//ガチャから出てくるボックス

	public UIButton button;//ボタン
	
	public UIWidget container;//全体

	public TweenAlpha tweenAlpha;//TweenAlpha

	public GameObject ribone;//1回無料

	private bool boxscaleflag;//ボックス拡縮フラグ

	private bool boxscaleflagnext;//ボックス拡縮フラグ2

	private bool boxscaleflaglast;//ボックス拡縮フラグ2

	public AudioClip boxanimation;
	
	public UISprite spinsprite;//スピン画像

	public TweenRotation spinTR;//スピンTR

	public TweenAlpha spinTA;//スピンTA

	public TweenScale spinTS;//スピンTS

	public Transform ballboxTF;//ボックストランスフォーム

	public TweenAlpha ballboxTA;//ボックスTA

	public TweenScale lotteryboxTS;//ボックス拡縮

	public TweenAlpha lotteryboxTA;//ボックスTA

	public UISprite ballboxsprite;//ボックス画像

	public TweenScale ballboxTS;//ボックス拡縮

	public UISprite stick;

	public Transform stickTF;

	public TweenAlpha reboneTA;//1回ガチャ遊べるチケット画像

	private bool isbox;

	/// <summary>
	/// Set when a pending free draw is used in Lotteryboxopen and cleared in lottery, so the 2000
	/// gold charge is skipped once.
	/// </summary>
	private bool free;

	void OnEnable ()
	{
		
		UIManager.manager.ADWindow.gameObject.SetActive (false);
		reboneTA.enabled = false;
		reboneTA.ResetToBeginning();
		spinsprite.spriteName = "new_giftani1";
		resetbox ();
		container.alpha = 1.0f;
		SoundManager.manager.SetSoundPlay(SOUND.BackGround, false);
		SoundManager.Manager.SetSoundPlay(SOUND.BallShop, true);
		UIManager.manager.topmenuback();
		GameInstanse.Instance.backList.Add(gameObject);
		tweenAlpha.enabled = false;
		ribone.SetActive(false);
		// The ticket ribbon shows while a free draw or a ball gift is pending.
		if (GameInstanse.Instance.islotteryonefree || GameInstanse.Instance.ballgift)
		{
			ribone.SetActive(true);
		}
	}
	void OnDisable ()
	{
		// When this is the last window on backList, the top menu returns to its menu state.
		if (GameInstanse.Instance.backList.Count == 1)
		{
			UIManager.manager.topmenumenu();
		}
		SoundManager.Manager.SetSoundPlay(SOUND.BallShop, false);
	}

	/// <summary>
	/// Rewinds the tweens and restores the sprites, the stick position and the 0.2 box scale so the
	/// machine can be played again.
	/// </summary>
	public void resetbox ()
	{
		ballbox.SetActive(false);
		top.SetActive(true);
		bottom.SetActive(true);
		container.alpha = 1.0f;
		tweenAlpha.enabled = false;
		spinTR.to = new Vector3(0,0,360);
		spinTR.enabled = false;
		spinTR.ResetToBeginning();
		ballboxTF.localScale = new Vector3(0.2f, 0.2f, 1.0f);
		ballboxTA.enabled = false;
		ballboxTA.ResetToBeginning();
		lotteryboxTS.enabled = false;
		lotteryboxTS.ResetToBeginning();
		lotteryboxTA.enabled = false;
		lotteryboxTA.ResetToBeginning();
		spinTA.enabled = false;
		spinTA.ResetToBeginning();
		spinTS.enabled = false;
		spinTS.ResetToBeginning();
		spinsprite.spriteName = "new_giftani1";
		stick.spriteName = "new_lotteryeffect1";
		stickTF.localPosition = new Vector2(300,-185);
		ballboxTS.enabled = true;
		ballboxTS.ResetToBeginning();
	}

	public void LotteryClose ()
	{
		if (gameObject.activeSelf)
		{
			GameInstanse.Instance.backList.Remove(gameObject);
			gameObject.SetActive(false);
		}
	}

	public void Lotteryboxopen ()
	{
		// A pending ball gift comes first and leads to ballgift instead of lottery. Otherwise a
		// draw needs 2000 gold or a free draw, or the no-money dialog appears.
		if (GameInstanse.Instance.ballgift)
		{
			GameInstanse.Instance.ballgift = false;
			reboneTA.enabled = true;
			UIManager.manager.Buttonxwindow(true);
			stickTF.localPosition = new Vector2(300,-280);
			stick.spriteName = "new_lotteryeffect2";
			stick.MakePixelPerfect();
			Invoke("Onstick", 0.2f);
			spinTR.enabled = true;
			Invoke ("image1", 0.2f);
			Invoke ("image2", 0.3f);
			Invoke ("speeddown", 1.0f);
			Invoke("ballgift", 2.0f);
		}
		else if (GameInstanse.Instance.currentGold >= 2000 || GameInstanse.Instance.islotteryonefree)
		{
			reboneTA.enabled = true;
			if (GameInstanse.Instance.islotteryonefree)
			{
				GameInstanse.Instance.islotteryonefree = false;
				free = true;
			}
			else
			{
				// Only the display is lowered here; lottery saves the 2000 gold as spent after
				// checking the balance again.
				UIManager.manager.topMenuWindow.CenterSetTweenGold(2000, false, new Vector3(0, -250, 0),
				    new Vector3(0, -200, 0));
				UIManager.manager.topMenuWindow.SetGold(GameInstanse.Instance.currentGold - 2000);
			}
			UIManager.manager.Buttonxwindow(true);
			stickTF.localPosition = new Vector2(300,-280);
			stick.spriteName = "new_lotteryeffect2";
			stick.MakePixelPerfect();
			Invoke("Onstick", 0.2f);
			spinTR.enabled = true;
			Invoke ("image1", 0.2f);
			Invoke ("image2", 0.3f);
			Invoke ("speeddown", 1.0f);
			Invoke("lottery", 2.0f);
		}
		else
		{
			UIManager.manager.Onnomoney();
		}
	}

	public void Onstick ()
	{
		stickTF.localPosition = new Vector2(300,-167);
		stick.spriteName = "new_lotteryeffect1";
		stick.MakePixelPerfect();
	}

	public void image1 ()
	{
		spinTR.duration = 0.5f;
		spinsprite.spriteName = "new_giftani2";
	}

	public void image2 ()
	{
		spinTR.duration = 0.1f;
		spinsprite.spriteName = "new_giftani3";
	}

	/// <summary>
	/// Called at 1.0 s: fades and scales the spin, shrinks the lottery box, slows the rotation and
	/// resets the ball box to 0.2 scale before fballbox shows it.
	/// </summary>
	public void speeddown ()
	{
		spinTS.enabled = true;
		spinTA.enabled = true;
		Invoke ("fballbox", 0.1f);
		lotterysmall ();
		spinTR.duration = 0.3f;
		ballboxTF.localScale = new Vector3(0.2f, 0.2f, 1.0f);
	}

	public void fballbox ()
	{
		boxscaleflag = true;
		// Integer Random.Range excludes the upper bound, so i is 0 to 4.
		int i = Random.Range(0,5);
		ballboxsprite.spriteName = "adgiftbox" + i;
		ballbox.SetActive(true);
	}

	public void lotterysmall()
	{
		lotteryboxTA.enabled = true;
		lotteryboxTS.enabled = true;
	}

	public void lottery ()
	{
		SoundManager.manager.PlayOneShot(boxanimation);
		top.SetActive(false);
		bottom.SetActive(false);
		// The balance is checked again because gold can change during the 2 second animation.
		if (GameInstanse.Instance.currentGold >= 2000 || free)
		{
			if (free)
			{
				free = false;
			}
			else
			{
				GameCtrlManager.manager.SaveAddGold(-2000);
				EventManager.Manager.Refresh();
			}
			string lotTable = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.DATA, "Lot"));
			
			string[] linelot = lotTable.Split('\n');
			
			string[] lotdataStr = null;
			
			// Starting at 1 skips row 0. lotdataStr stays null unless lot lies between 1 and the
			// row count minus 1; column 1 holds the ball number.
			for (int i=1; i < linelot.Length; i++)
			{
				if(GameInstanse.Instance.lot == i)
				{
					lotdataStr = linelot[i].Split(',');
				}
			}
			// Wraps the counter: 999 becomes 1000, then 1000 becomes 1, so it runs from 1 to 1000.
			if (GameInstanse.Instance.lot > 999)
			{
				GameInstanse.Instance.lot = 1;
			}
			else
			{
				GameInstanse.Instance.lot++;
			}
			GameCtrlManager.manager.SaveLot();

			UIManager.manager.OnLotteryItem();
			
			// An owned ball pays 1000 gold through showmoney. A new ball is unlocked and saved,
			// updates the shop, events and ranking, and goes to showball.
			if (GameInstanse.Instance.ball.Find(x => x.no == int.Parse(lotdataStr[1])).flag)
			{
				GameCtrlManager.manager.SaveAddGold(1000);
				UIManager.manager.lotteryitemWindow.showmoney(int.Parse(lotdataStr[1]));
			}
			else
			{
				int no = int.Parse(lotdataStr[1]);
				GameInstanse.Instance.newlottery = no;
				GameCtrlManager.manager.SaveNewLottery();
				GameInstanse.Instance.ball.Find(x => x.no == no).flag = true;
				
				GameCtrlManager.manager.SaveBall();
				
				UIManager.manager.pongShopWindow.Pongshopupdate();
				
				UIManager.manager.pongShopWindow.SetPosition(no);
				
				EventManager.Manager.OnBallChange();
				GameInstanse.Instance.balllotterycount ++;
				GameCtrlManager.manager.Saveballlotterycount();
				Singleton<RankServer>.Inst.Lotteryps (); 
				UIManager.manager.lotteryitemWindow.showball(no);
			}
			
			// Starts the container fade after the result is handed to the popup.
			tweenAlpha.enabled = true;
			tweenAlpha.ResetToBeginning();
		}
		else
		{
			UIManager.manager.Onnomoney();
			resetbox ();
			UIManager.manager.Buttonxwindow (false);
		}
	}
	
	public void ballgift ()
	{
	}
}
