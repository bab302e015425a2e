/*
 * Stage button that shows stars, outline and number from saved stage data and starts the stage on
 * click. road must run before OnClick because it caches saveData, which OnClick reads to ignore
 * locked stages. Clicking an open stage within GameDefine.STAGE_LENGTH resets the run counters and
 * score, stores stageId, refreshes EventManager, loads the stage's brick file and switches to
 * GAME_COUNT.
 */
using UnityEngine;

public class StageItem2 : MonoBehaviour
{
	
	//----------------------------------------------------
    // Public Fields
	//----------------------------------------------------
    
	public int stageId;
	public UILabel stageLabel;
	//----------------------------------------
	public UISprite outline;
	public UISprite[] star;
	public UIButton button;
	
	//----------------------------------------------------
    // Private Fields
	//----------------------------------------------------
	StageSaveData saveData;
	
	//----------------------------------------------------
	// Public static Fields
	//----------------------------------------------------
	public static readonly string ClearOutline = "stageclear_mark";
	/// <summary>
	/// Sprite names: three outlines for the stage states, a gold outline, and lit and gray star
	/// images.
	/// </summary>
	public static readonly string UnlockOutline = "stageclear_next";
	public static readonly string LockOutline = "stageclear_lock";
	public static readonly string GoldOutline = "stagecleargoldstage";
	public static readonly string startrue = "stageclear_star";
	public static readonly string starfalse = "stageclear_stargray";
    
	//-------------------------------------------------------------------
    // Message from Child Methods
	//-------------------------------------------------------------------
	
	public void road()
	{
	
		saveData = Singleton<StageSaveDataManager>.Inst.GetData(stageId);	
		StageSaveData befordata = Singleton<StageSaveDataManager>.Inst.GetData(stageId - 1);
		
		stageLabel.text = stageId.ToString();
		
		// starScore 1 to 3 lights that many of the three stars, so 2 gives two lit stars and one
		// gray; any other value leaves the sprites as they were.
		switch (saveData.starScore) {
		case 1:
			star[0].spriteName = startrue;
			star[1].spriteName = starfalse;
			star[2].spriteName = starfalse;
			break;
			
		case 2:
			star[0].spriteName = startrue;
			star[1].spriteName = startrue;
			star[2].spriteName = starfalse;
			break;
			
		case 3:
			star[0].spriteName = startrue;
			star[1].spriteName = startrue;
			star[2].spriteName = startrue;
			break;
		}

		// This switch runs after the stars, so locked and open stages have their stars and number
		// blanked whatever starScore set; cleared stages keep both.
		switch(saveData.stat)
		{
			case 0:
					star[0].spriteName = string.Empty;
					star[1].spriteName = string.Empty;
					star[2].spriteName = string.Empty;
					outline.spriteName = StageItem2.LockOutline;
					stageLabel.text = string.Empty;
					button.isEnabled = false;
			break;
			
			case (int)STAGE_STAT.OPEN:
					star[0].spriteName = string.Empty;
					star[1].spriteName = string.Empty;
					star[2].spriteName = string.Empty;
					outline.spriteName = StageItem2.UnlockOutline;
					stageLabel.text = string.Empty;
					button.isEnabled = true;
			break;
			
			case (int)STAGE_STAT.CLEAR:
					outline.spriteName = StageItem2.ClearOutline;
					button.isEnabled = true;
			break;
		}
	}

	//-------------------------------------------------------------------
    
	void OnClick ()
	{
		Debug.Log("start stage:" + stageId);
	
			if(stageId == 1)
			{
			}
			else if(stageId == 10){
			}
			else if(stageId == 30){
			}
			else if(stageId == 35){
			}
		
		// stat 0 is the locked state that road shows with a disabled button, so a click on it does
		// nothing.
		if(saveData.stat == 0)
		{
			return;
		}
		
		if (stageId > GameDefine.STAGE_LENGTH)
		{
			return;
		}
		// Counters and score are zeroed before the new stage number is stored, so the run starts
		// from zero.
		GameInstanse.Instance.clearcount = 0;
		GameInstanse.Instance.destoryblockcount = 0; 
		GameInstanse.Instance.stageNumber = stageId;
		GameInstanse.Instance.Score = 0;
		
		EventManager.Manager.Refresh();
		
		GameInstanse.Instance.brickString = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, stageId.ToString()));
		// The state is switched last, after brickString holds the stage's file contents.
		GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
	}
}
