/*
 * Training-stage button: the Stage setter writes the number to the label, OnEnable shows the
 * selection marker and lock from trainingStageNumber and isADS, and a click loads that stage's
 * brick file and sets GAME_AGAIN.
 */
using UnityEngine;

public class StageItem : MonoBehaviour
{
	public UILabel stageLabel;
	public int StageNumber;
	public GameObject SelectObj;
	public GameObject lockSprite;
	
	public int Stage
	{
		get 
		{
			return StageNumber;
		}
		set
		{
			StageNumber = value;
			stageLabel.text = string.Empty + StageNumber;
		}
	}

	void OnClick ()
	{
		// Only stages below 78 can be opened, and only once no-ads is bought (isADS).
		if(StageNumber < 78 && GameInstanse.Instance.isADS == true)
		{
			GameInstanse.Instance.trainingStageNumber = StageNumber;
			
			SelectObj.SetActive(true);
			GameInstanse.Instance.brickString = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, StageNumber.ToString()));
			GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
		}
	}
	
	void Start()
	{
		lockSprite.SetActive(false);
		SelectObj.SetActive(false);
		// OnEnable runs before Start, so after hiding both markers it is called again to set them
		// from the current state.
		OnEnable();
	}
	
	void OnEnable ()
	{
		if( GameInstanse.Instance.trainingStageNumber == StageNumber)
		{
			SelectObj.SetActive(true);
		}
		if(GameInstanse.Instance.isADS == false)
		{
			lockSprite.SetActive(true);
		}
		else
		{
			lockSprite.SetActive(false);
		}
		
		// Stage 78 and above stays locked even when isADS is true.
		if(StageNumber >= 78)
		{
			lockSprite.SetActive(true);
		}
		print("StageNumber:" + StageNumber);
	}
	
	void OnDisable()
	{
		SelectObj.SetActive(false);
	}
	
}
