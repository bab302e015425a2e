/*
 * Builds a paged stage picker with one indicator spot per page. SetStage creates div pages 720
 * units apart and fills them with numbered stage items, and Start then creates, hides and places
 * one spot per page. Every frame, UpdateScroll derives currentPage from the SpringPanel's target
 * rather than from input, and SetButtonState turns every spot off before turning on the one for
 * that page.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectStageWindow : MonoBehaviour
{
	public GameObject box;
	public GameObject item;
	public GameObject spot;
	public UIScrollView scrollView;
	public UIGrid grid;
	private int currentPage;

	private List<GameObject> boxs = new List<GameObject>();
	private List<GameObject> items = new List<GameObject>();
	private List<GameObject> spots = new List<GameObject>();
	/// <summary>
	/// SetStage overwrites this with 5 before Start creates the spots, so the spot count and page
	/// count agree.
	/// </summary>
	public int div = 13;
	
	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
		UIManager.manager.topmenuback();
	}	

	void OnDisable ()
	{
		UIManager.manager.topmenumenu();
	}
	
	void Start ()
	{
		SetStage ();
		
		scrollView.onDragFinished += OnDragFinished;
		
		SetScroll ();
		
		
		spotcreate();
		spotclose();
		Setspotposition();
	}
	
	public void spotcreate()
	{
		for(int i = 0; i < div; i++)
		{
			GameObject go = (GameObject)Instantiate(spot , Vector3.zero , Quaternion.identity);
			spots.Add(go);
		}
	}
		
	public void spotclose()
	{
		for(int i = 0; i < spots.Count; i++)
		{
			spots[i].SetActive(false);
		}
	}
	
	void Setspotposition()
	{
			for(int i = 0; i < div; i++)
		{
			spots[i].SetActive(true);
			spots[i].transform.parent = transform;
			spots[i].transform.localScale = Vector3.one;
			// x = div * -20 + i * 50, so with div 5 the spots sit at -100, -50, 0, 50 and 100, at
			// y -550.
			spots[i].transform.localPosition = new Vector3(div * -20 + i * 50,-550,0);
		}	
		
		for(int i = 0; i < div; i++)
		{
			spots[i].SetActive(true);
				
		}			
	}

	void Update ()
	{
		UpdateScroll();
	}
	
	public void UpdateScroll ()
	{
		// Relies on the SpringPanel that Start's SetScroll begins. A target x of -1440 divided by
		// 720 rounds to -2, and multiplying by -1 gives page 2.
		currentPage = (int)Mathf.Round(scrollView.GetComponent<SpringPanel>().target.x / 720) * -1;
		SetButtonState();
	}	
	
	private void SetButtonState ()
	{
		for(int i = 0; i < div; i++)
		{
			spots[i].GetComponent<UISprite>().spriteName = "stageview_off";
		}
		
		spots[currentPage].GetComponent<UISprite>().spriteName = "stageview_on";
	}
	
	public void SetScroll ()
	{
		// currentPage is still 0 when Start calls this, so the first spring goes to x = 0.
		SpringPanel.Begin(scrollView.gameObject , new Vector3(currentPage * -720, 0, 0), 10);
	}
	
	private void OnDragFinished ()
	{
	
	}
	
	public void SetStage ()
	{
		// Mathf.Ceil(4.875f) makes div 5 pages.
		div = (int)Mathf.Ceil(4.875f);
		
		for(int i = 0; i < div; i++)
		{
			GameObject go = Instantiate(box,Vector3.zero,Quaternion.identity) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(i * 720,0,0);
			boxs.Add(go);
		}
		
		scrollView.GetComponent<UIScrollView>().ResetPosition();
		
		int j = 1;
		
		for(int i = 0; i < div; i++)
		{
			// Each page gets 4 by 4 = 16 items. The bottom label range follows l, so l = 2 shows
			// "21-30", and l's parity picks the left or right side.
			for(int k = 0; k < 4; k++)
			{
				for(int l = 0; l < 4; l++)
				{
					GameObject go = Instantiate(item,Vector3.zero,Quaternion.identity) as GameObject;
					items.Add(go);
					
					NewStageItem si = go.GetComponent<NewStageItem>();
					
					Transform tr = go.transform;
					
					// j numbers items from 1 across all pages; building stops after
					// GameDefine.STAGE_LENGTH items, so later pages may hold fewer items or none.
					si.stageId = j;
					
					si.stageLabel.text = j.ToString();
					si.TopLabel.text = string.Format("Mission{0}",j);
					si.bottomLabel.text = string.Format("{0}-{1}",1 + 10 * l,10 * (l + 1));
					
					// Each page (box i) holds 16 items; item positions alternate left and right by l.
					tr.parent = boxs[i].transform;
					tr.localScale = Vector3.one;
					tr.localPosition = new Vector3(l % 2 == 0 ? -200 : 200,0,0);
					si.Text.localPosition = new Vector3(l % 2 == 0 ? 400 : -400,0,0);
					
					si.load();
					
					j++;
					if(j > GameDefine.STAGE_LENGTH)
					{
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reloads the state of every stage item, in creation order.
	/// </summary>
	public void road()
	{
		for(int i = 0; i < items.Count; i++)
		{
			items[i].GetComponent<NewStageItem>().load();
		}
	}
}
