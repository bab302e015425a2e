/*
 * Builds a vertical chapter list with one box and one NewStageItem per stage, then scrolls to and
 * highlights the stage stored under the SelectStage PlayerPrefs key. Start sets bInit and calls
 * SetStage, and a coroutine highlights the stored stage at the end of the frame. Each later enable
 * reloads the items and, because bInit is set, runs setposition again. Select writes a new choice
 * back to PlayerPrefs and has every item refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SelectWindow : MonoBehaviour
{
	public GameObject box;
	public GameObject item;
	public GameObject lIne;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UIPanel ScrollViewpanel;
	int currentPage;
	float draglast;
	[HideInInspector]
	public int SelectStage;
	/// <summary>
	/// Stays false until Start, so the first OnEnable, which runs before Start, skips setposition
	/// while no items exist yet.
	/// </summary>
	private bool bInit;
	
	private List<GameObject> boxs = new List<GameObject>();
	private List<GameObject> items = new List<GameObject>();
	private bool bflag = true;
	
	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
		UIManager.manager.topmenuback();
		
		for(int i = 0;i < items.Count;i++)
		{
			items[i].GetComponent<NewStageItem>().load();
		}
		
		if(bInit)
		{
			setposition();	
		}
	}	

	void OnDisable ()
	{
		UIManager.manager.topmenumenu();
		reset();
	}
	
	void reset()
	{
		for(int i = 0; i < items.Count; i++)
		{
			items[i].SetActive(true);
		}
	}
	
	void setposition()
	{
		SelectStage = PlayerPrefs.GetInt("SelectStage", 1);
		// The scroll target is stage times 250; stage 4 gives y = 1000.
		draglast = SelectStage * 250;
		
		// Clears isselect on every item and lets each one refresh before a single item is marked.
		for(int i = 0;i < items.Count;i++)
		{
			items[i].GetComponent<NewStageItem>().isselect = false;
			items[i].GetComponent<NewStageItem>().Select();
		}
		
		// A stored stage beyond STAGE_LENGTH highlights items[77]; otherwise stage n highlights
		// items[n - 1], so stage 1 highlights items[0].
		if(SelectStage > GameDefine.STAGE_LENGTH)
		{
			NewStageItem newst = items[77].GetComponent<NewStageItem>();
			newst.flag = true;
			newst.isselect = true;
			newst.Select();
		}
		else
		{
			NewStageItem newst = items[SelectStage - 1].GetComponent<NewStageItem>();
			newst.flag = true;
			newst.isselect = true;
			newst.Select();
		}
		
		
		scrollView.ResetPosition();
		SpringPanel.Begin(scrollView.gameObject, new Vector3(0, draglast, 0), 5f);
	}
	
	public void SetStage ()
	{
		
		SelectStage = PlayerPrefs.GetInt("SelectStage", 1);
		draglast = SelectStage  * 250;
		
		scrollView.GetComponent<UIScrollView>().ResetPosition();
		
		
		for(int i = 0; i < GameDefine.STAGE_LENGTH; i++)
		{
			GameObject go = Instantiate(box,new Vector3(0, 0, 0),Quaternion.identity) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			// Box i sits at y = 2600 - 300i, so box 0 is at 2600 and box 10 at -400.
			go.transform.localPosition = new Vector3(0,i * -300 + 2600,0);
			boxs.Add(go);
		}
		
		int j = 1;
		
		int k = 0;
		int l = 0;
		for(int i = 0; i < GameDefine.STAGE_LENGTH; i++)
		{
			GameObject go = Instantiate(item,Vector3.zero,Quaternion.identity) as GameObject;
			items.Add(go);
			
			NewStageItem si = go.GetComponent<NewStageItem>();
			
			Transform tr = go.transform;
			
			si.stageId = j;
			
			si.stageLabel.text = "CHAPTER\n" + j;
			si.TopLabel.text = string.Empty;
			si.bottomLabel.text = string.Empty;
			
			tr.parent = boxs[i].transform;
			tr.localScale = Vector3.one;
			// Items alternate left and right by index, with their text placed on the opposite
			// side.
			tr.localPosition = new Vector3( i % 2 == 0 ? -125 : 125,0,0);
			si.Text.localPosition = new Vector3(i % 2 == 0 ? 330 : -330,0,0);
			
			si.load();
			
			j++;
			// After the last item, 77 diagonal lines alternating 45 and 135 degrees are added at y
			// = -125 - 250a, so a = 2 sits at -625, and the panel then springs to draglast.
			if(j > GameDefine.STAGE_LENGTH)
			{
					scrollView.GetComponent<UIScrollView>().ResetPosition();
					for(int a = 0; a < 77; a++)
		{
			
			GameObject go1 = Instantiate(lIne,Vector3.zero,Quaternion.identity) as GameObject;
			Transform tr1 = go1.transform;
			tr1.Rotate(0,0,a % 2 == 0 ? 45f : 135f);
			
			tr1.parent = scrollView.transform;
			tr1.localScale = new Vector3(0.5f,1.3f,1);
			tr1.localPosition = new Vector3( a % 2 == 0 ? -0 : 0,-125 - (a * 250),0);
		}
				
				SpringPanel.Begin(scrollView.gameObject, new Vector3(0, draglast, 0), 5f );
				return;
			}
		}
	}
	
	public void resetSelect()
	{
		for(int i = 0;i < items.Count;i++)
		{
			items[i].GetComponent<NewStageItem>().resetSelect();
		}
	}
	
	void Start ()
	{
		bInit = true;
		SetStage ();
		
		// The highlight waits for the end of the frame, after SetStage has built the items.
		StartCoroutine(select());
	}
	
	IEnumerator select()
	{
		yield return new WaitForEndOfFrame();
		
		SelectStage = PlayerPrefs.GetInt("SelectStage", 1);
		if(SelectStage > GameDefine.STAGE_LENGTH)
		{
			NewStageItem newst = items[77].GetComponent<NewStageItem>();
			newst.isselect = true;
			newst.Select();
		}
		else
		{
			NewStageItem newst = items[SelectStage - 1].GetComponent<NewStageItem>();
			newst.isselect = true;
			newst.Select();
		}
		
	}
	
	public void Select(int select)
	{
		SelectStage = select;
		// The stored value is what setposition and the Start coroutine read back later.
		PlayerPrefs.SetInt("SelectStage",SelectStage);
		
		for(int i = 0;i < items.Count;i++)
		{
			items[i].GetComponent<NewStageItem>().Select();
		}
	}
	
	public void Clear()
	{
		for(int i = 0; i < items.Count; i++)
		{
			items[i].GetComponent<NewStageItem>().Clear();
		}
	}
	
	public void resetScale()
	{
		for(int i = 0; i < items.Count; i++)
		{
			items[i].GetComponent<NewStageItem>().resetScale();
		}
	}
	
	public void changeClipping(bool unclipped)
	{
		// true keeps the panel's bounds but stops clipping its content; false applies soft
		// clipping.
		ScrollViewpanel.clipping = unclipped ? UIDrawCall.Clipping.ConstrainButDontClip : UIDrawCall.Clipping.SoftClip;
	}
}
