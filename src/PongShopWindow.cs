/*
 * Builds a horizontally scrolling ball shop with one page per shop entry, and keeps one page
 * selected as the panel is dragged or moved to a page. SetStage creates one background per entry,
 * spaced 144 units apart, each with an item child that holds that entry's data. Each frame, Update
 * calls SetScroll, which maps the scroll offset to a page, deselects the old item, selects the new
 * one and starts its ball sound; SoundPlay then replays that sound every 2 seconds. currentPage is
 * shared by SetScroll, SetPosition and reset, and -1 means no page is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class PongShopWindow : MonoBehaviour
{ 
	/// <summary>
	/// pongs holds the page backgrounds and items holds the PongItem objects, one under each
	/// background; index i in both lists refers to shopData[i].
	/// </summary>
	List<GameObject>pongs = new List<GameObject>();
	List<GameObject>items = new List<GameObject>();
	
	public Transform scrollView;
	public UIGrid grid;
	public GameObject pongBG;
	public GameObject item;
	private float draglast;
	public UIScrollView uiscrollview;
	public UILabel ballcount;
	
	private Vector3 BASE = new Vector3 (0, 50, 0);
	/// <summary>
	/// While this is -1, SetScroll treats any in-range page as a change and selects it.
	/// </summary>
	private int currentPage = -1;
	/// <summary>
	/// Seconds since the ball sound last started; SoundPlay resets it each time it passes 2, and
	/// Sound resets it when a new sound starts.
	/// </summary>
	private float time;
	private int pageCount;
	private int soundno;
	/// <summary>
	/// Set on the first OnEnable, so the jump to pongID 1 happens once per instance; later enables
	/// start from reset's cleared state and let SetScroll pick the page.
	/// </summary>
	private bool first = false;
	private bool repeatSound = false;
	private bool positioned = false;
	private static System.Predicate<gift>ts;
	
	//-------------------------------------------------------------------
	void Awake ()
	{
		// Shop data must be loaded before SetStage, which sizes the pages from shopData.Count.
		PongShopDataManager.Manager.getFile();
		SetStage ();
		positioned = false;
	}
	
	//-------------------------------------------------------------------
	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
		UIManager.manager.ADWindow.gameObject.SetActive(false);
		if(SoundManager.manager != null)
		{
			SoundManager.manager.SetSoundPlay(SOUND.BackGround,false);
		}
		
		// If any master or stage result window, or its popup, is open, the top menu shows back;
		// otherwise it shows home.
		if( UIManager.manager.masterModeResultWindow.gameObject.activeSelf || UIManager.manager.masterModeResultWindowPopup.gameObject.activeSelf || UIManager.manager.stageModeResultWindow.gameObject.activeSelf || UIManager.manager.stageModeResultWindowPopup.gameObject.activeSelf )
		{
			UIManager.manager.topmenuback();
		}
		else
		{
			UIManager.manager.topmenuhome();
		}
		// Refreshes item data before the first SetPosition, so the selected item holds current
		// data.
		Pongshopupdate();
		if(first == false){
			first = true;
			SetPosition(1);	
		}
		
		SoundManager.Manager.SetSoundPlay(SOUND.BallShop,true);
	}
    
	//-------------------------------------------------------------------
	void OnDisable ()
	{
		if(GameInstanse.Instance.backList.Count == 1)
		{
			UIManager.manager.topmenumenu();
		}
		// Clears the selection, so the next enable's SetScroll selects a page again and restarts
		// its sound.
		reset();
		SoundManager.Manager.SetSoundPlay(SOUND.BallShop,false);
		SoundManager.Manager.StopBallSound();
	}
	
	//-------------------------------------------------------------------
	public void reset()
	{
		// Every pass touches the same item, items[currentPage], so this only clears the current
		// page; it throws while currentPage is still -1. No page is selected afterwards, so the next
		// SetScroll selects the page under the scroll again.
		for(int i = 0; i < pongs.Count; i++)
		{
			PongItem pi = items[currentPage].GetComponent<PongItem>();
			pi.select = false;
			pi.twscale.enabled = false;
			pi.twscale.ResetToBeginning ();
			pi.ballbasego.transform.localScale = Vector3.one;
			pi.itemcoll.enabled = false;
			pi.pongSpriteTP.enabled = false;
			pi.pongSpriteTP.ResetToBeginning();
			pi.ballbasego.transform.localPosition = Vector3.zero;
			pi.hide.SetActive(false);
		}
		currentPage = -1;
	}
	
	//-------------------------------------------------------------------
	void Update ()
	{
		SetScroll();
		SoundPlay();
	}
	
	//-------------------------------------------------------------------
    
	void SoundPlay ()
	{	
		// At 60 fps, time passes 2 after about 121 frames; the sound then replays if armed, and
		// the count starts again from 0.
		time += Time.deltaTime;
		if(time > 2){
			time = 0;
			
			if(repeatSound){
				SoundManager.Manager.SetBallSoundPlay(soundno, true);
			}
		}
	}
	
	//-------------------------------------------------------------------
	public void OnSelect()
	{
		foreach( GameObject go in items )
		{
			PongItem pi = go.GetComponent<PongItem>();
			pi.SetSelect();
		}
	}
	
	//-------------------------------------------------------------------
	public void SetPosition(int ballno)
	{
		OnSelect();
		// Clears the selection visuals on every item, so only the target page ends up selected.
		for(int i = 0; i < pongs.Count; i++)
		{
			PongItem pi = items[i].GetComponent<PongItem>();
			pi.select = false;
			pi.twscale.enabled = false;
			pi.twscale.ResetToBeginning ();
			pi.ballbasego.transform.localScale = Vector3.one;
			pi.itemcoll.enabled = false;
			pi.pongSpriteTP.enabled = false;
			pi.pongSpriteTP.ResetToBeginning();
			pi.ballbasego.transform.localPosition = Vector3.zero;
			pi.hide.SetActive(false);
		}
		
		
		// Turns the pongID into its index in shopData, which is also its index in items;
		// OnEnable's SetPosition(1) targets the entry whose pongID is 1, wherever it sits in the
		// list.
		ballno = PongShopDataManager.Manager.shopData.FindIndex(x => x.pongID == ballno);
		uiscrollview.ResetPosition();
		
		currentPage = ballno;
		Vector2 pos = Vector2.zero;
		// The offset is index times cell width; with a width of 144, as in SetStage's spacing,
		// index 3 gives a clip offset of 432 and a panel x of -432, which brings page 3 into view.
		pos.x = grid.cellWidth * currentPage;
		
		
		if(uiscrollview.panel)
		{
			uiscrollview.panel.clipOffset = pos;	
		}
		
		Vector3 localPos = uiscrollview.panel.cachedTransform.localPosition;
		localPos.x = -pos.x;
		uiscrollview.panel.cachedTransform.localPosition = localPos;
		
		// Springs the panel toward the same target at strength 5, so it stays on the chosen page.
		SpringPanel.Begin(scrollView.gameObject, localPos, 5f);
		
		
		// Stops the target's sound and resets its visuals before the selection below restarts
		// them.
		if(currentPage >= 0)
		{
			PongItem pi = items[currentPage].GetComponent<PongItem>();
			Sound(pi.data.pongID,false);
			pi.select = false;
			pi.twscale.enabled = false;
			pi.twscale.ResetToBeginning ();
		    pi.ballbasego.transform.localScale = Vector3.one;
			pi.itemcoll.enabled = false;
			pi.pongSpriteTP.enabled = false;
			pi.pongSpriteTP.ResetToBeginning();
			pi.ballbasego.transform.localPosition = Vector3.zero;
			pi.hide.SetActive(false);
		}
		
		
		PongItem pi1 = items[currentPage].GetComponent<PongItem>();
		
		
		
		// positioned is false on the first call, so the opening jump stays silent; later calls play the
		// ball sound.
		if(positioned == false)
		{
			positioned = true;
		}
		else
		{
			Sound(pi1.data.pongID,true);
		}
		
		pi1.select = true;
		pi1.itemcoll.enabled = true;
		pi1.pongSpriteTP.enabled = true;
		pi1.pongSpriteTP.ResetToBeginning();
		pi1.hide.SetActive(true);
					
		pi1.SetSelect();
		
		// Restarts the scale tween from its start, so the selected ball animates in.
		TweenScale ts = items[currentPage].GetComponent<PongItem>().twscale; 
		ts.ResetToBeginning ();
		ts.Play (true);

	}
	
	//-------------------------------------------------------------------
	public void SetScroll ()
	{
		// The 144 matches SetStage's page spacing, and adding 0.5 before truncating rounds to the
		// nearest page: x = -300 gives 2.58, so page 2; x = -200 gives 1.89, so page 1. Truncation
		// toward zero also maps small positive overscroll, x below 216, to page 0.
		float pos = -scrollView.localPosition.x / 144 + 0.5f;
		int page = (int)pos;

		// Offsets before the first page or past the last page are ignored, and the current
		// selection stays.
		if(page < items.Count && page >= 0)
		{
			// Work is done only when the page changes, so the sound and tween start once per page
			// and not on every frame.
			if (page != currentPage)
			{
				if(currentPage >= 0)
				{
					PongItem pi = items[currentPage].GetComponent<PongItem>();
					Sound(pi.data.pongID,false);
					
					pi.select = false;
					pi.twscale.enabled = false;
					pi.twscale.ResetToBeginning ();
					pi.ballbasego.transform.localScale = Vector3.one;
					pi.itemcoll.enabled = false;
					pi.pongSpriteTP.enabled = false;
					pi.pongSpriteTP.ResetToBeginning();
					pi.ballbasego.transform.localPosition = Vector3.zero;
					pi.hide.SetActive(false);
				}
				
				currentPage = page;
				
				PongItem pi1 = items[currentPage].GetComponent<PongItem>();
				
				// While the item's first box object is active, the page is selected silently;
				// otherwise its ball sound starts.
				if(pi1.box[0].activeSelf)
				{
				}
				else
				{
					Sound(pi1.data.pongID,true);
				}
				
				pi1.select = true;
				pi1.itemcoll.enabled = true;
				pi1.pongSpriteTP.enabled = true;
				pi1.pongSpriteTP.ResetToBeginning();
				pi1.hide.SetActive(true);
				
				TweenScale ts = items[currentPage].GetComponent<PongItem>().twscale; 
				ts.ResetToBeginning ();
				ts.Play (true);
				
			}
		}
	}
	//-------------------------------------------------------------------
	public void Sound (int ballId, bool play)
	{
		// Arming repeatSound and zeroing time makes SoundPlay repeat this sound 2 seconds after it
		// starts.
		if(play)
		{
			soundno = ballId;
			repeatSound = true;
			time = 0;
			SoundManager.Manager.SetBallSoundPlay(ballId, true);
			
			return;
		}
		else
		{
			repeatSound = false;
			SoundManager.Manager.SetBallSoundPlay(ballId, false);
		}
	}
	
	

	
	public void SetStage ()
	{
		foreach( GameObject go in items )
		{
			Destroy(go);
		}
		
		// The i-- and i++ leave i at 0, so the loop keeps removing the head until the list is
		// empty.
		for(int i = 0; i < items.Count; i--, i++)
		{
			items.RemoveAt(0);
			
		}
		
		foreach( GameObject go in pongs )
		{
			Destroy(go);
		}
		
		for(int i = 0; i < pongs.Count; i--, i++)
		{
			pongs.RemoveAt(0);
			
		}
		int entryCount = PongShopDataManager.Manager.shopData.Count;
		pageCount = entryCount;
		
		// Background i sits at x = i * 144, so the third entry is at 288.
		for(int i = 0; i < pageCount; i++)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, pongBG);
			go.transform.parent = grid.transform;
			go.transform.localPosition = new Vector3(i * 144,0,0);
			pongs.Add(go);
		}

		int j = 0;
		
		for(int i = 0; i < pageCount; i++)
		{
			// Each item is parented to its page background at the origin, so destroying the
			// backgrounds also removes the items.
			GameObject go = Instantiate(item,Vector3.zero,Quaternion.identity) as GameObject;
			go.transform.parent = pongs[i].transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
				
			PongItem pi = go.GetComponent<PongItem>();
			// j runs in step with i, so item i gets shopData[i]; the return at j >= entryCount
			// ends on the last entry, just as the loop would.
			pi.data = PongShopDataManager.Manager.shopData[j]; 
			
			//볼 이름을 다국어 처리
			pi.ballnamelabel.text = StringDataManager.Manager.ballname[pi.data.pongID];
			//미리보기만 끔
			pi.pongSpriteTP.enabled = false;
			pi.hide.SetActive(false);
			pi.itemcoll.enabled = false;
			items.Add(go);
			j++;
			if(j >= entryCount)
			{
				return;
			}
		}
	}
	
	public void Pongshopupdate()
	{
		PongShopDataManager.Manager.getFile();
		setlabel();
		int pongnum = PongShopDataManager.Manager.shopData.Count;
		int j = 0;
		// If the count is unchanged, the existing items are rebound by index; otherwise the whole
		// page set is rebuilt.
		if(items.Count == PongShopDataManager.Manager.shopData.Count)
		{
		for(int i = 0; i < items.Count; i++)
		{
			
			items[i].GetComponent<PongItem>().data = PongShopDataManager.Manager.shopData[j];
			j++;
			if(j >= pongnum)
			{
				return;
			}
		}
		}
		else
		{
			// Because items is emptied first, SetStage's item loop destroys nothing; the old items
			// go when their parent backgrounds in pongs are destroyed.
			items.Clear();
			SetStage ();
		}
	}
	
	/// <summary>
	/// Closes the lottery window first if it is open, removing each window from backList before it
	/// is deactivated.
	/// </summary>
	public void OnClose()
	{
		
		if(UIManager.manager.lotteryWindow.gameObject.activeSelf)
		{
			GameInstanse.Instance.backList.Remove (UIManager.manager.lotteryWindow.gameObject);
			UIManager.manager.lotteryWindow.gameObject.SetActive(false);
		}
		if(this.gameObject.activeSelf)
		{
			GameInstanse.Instance.backList.Remove (this.gameObject);
			this.gameObject.SetActive(false);
		}
	}
	
	public void Pongshopheart()
	{
		UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[31]);
	}
	
	public void setlabel()
	{
		int totalCount = PongShopDataManager.Manager.shopData.Count;
		// Counts owned balls from GameInstanse's ball flags, not from shopData; 3 owned out of 20
		// entries shows "3/20".
		int ownedCount = GameInstanse.Instance.ball.FindAll(x => x.flag).Count;
		ballcount.text = string.Format("{0}/{1}",ownedCount,totalCount);
	}
}
