/*
 * Saves and restores the player's progress and settings between sessions by copying fields of the
 * shared GameInstanse.Instance object to and from PlayerPrefs, one key per field. One component is
 * found or created on first access to Manager and kept across scene loads. LoadData reads most
 * fields in one pass and also opens stage 71 through StageSaveDataManager. SaveData writes only a
 * subset, so the other fields rely on their own Save methods. Booleans are stored as strings
 * through GlobalFunction, the in-game tutorial flags as JSON, and the ball list as JSON passed
 * through GlobalFunction encryption.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using System.Text;

public class GameCtrlManager : MonoBehaviour {
	
	/// <summary>
	/// Backing field for the singleton. It is public, so code can also set it directly, and
	/// OnApplicationQuit clears it back to null.
	/// </summary>
	public static GameCtrlManager manager = null;

	/// <summary>
	/// Lazy accessor. It first looks for an existing GameCtrlManager in the scene and only builds a
	/// new GameObject with the component when none is found, so two callers share one instance.
	/// </summary>
	public static GameCtrlManager Manager {

		get {

			if( manager == null ) {

				manager = FindObjectOfType( typeof(GameCtrlManager) ) as GameCtrlManager;

				if( manager == null ) {

					var obj = new GameObject( "GameCtrlManager");

					manager = obj.AddComponent( typeof(GameCtrlManager) ) as GameCtrlManager;

				}
			}

			return manager;
		}
	}

	//-----------server-----------//
	public void ServerKeyLoad(){
		// Reads the same two keys as LoadServerkey; either method can be used to restore the keys.
		GameInstanse.Instance.UserKey = PlayerPrefs.GetString ("User_Key_aura");
		GameInstanse.Instance.DeviceKey = PlayerPrefs.GetString ("Device_Key_aura");
	}

	public void SaveServerkey(){
		PlayerPrefs.SetString ("User_Key_aura", GameInstanse.Instance.UserKey);
		PlayerPrefs.SetString ("Device_Key_aura", GameInstanse.Instance.DeviceKey);
	}

	public void LoadAgilityHighScore(){
		// PlayerPrefs.GetInt returns 0 for a key that was never written, so a first run starts
		// with a high score of 0.
		GameInstanse.Instance.AgilityHighScore = PlayerPrefs.GetInt ("AGILITY_HIGH_SCORE");
	}

	public void LoadAds(){
		// The flag is kept as a string. GetStringToBool must read the format that GetBoolToString
		// writes in Saveads, or the saved value will not round-trip.
		GameInstanse.Instance.isADS = GlobalFunction.GetStringToBool (PlayerPrefs.GetString ("IS_BUY_ADS"));
	}

	public void LoadServerkey(){
		GameInstanse.Instance.UserKey = PlayerPrefs.GetString ("User_Key_aura");
		GameInstanse.Instance.DeviceKey = PlayerPrefs.GetString ("Device_Key_aura");
	}

	public void Loadballlotterycount(){
		GameInstanse.Instance.balllotterycount = PlayerPrefs.GetInt ("Ball_Lottery_Count");
	}

	public void loadingametuto(){
		// The tutorial flags are held as a JSON array of bools. This is the inverse of
		// Saveingametuto.
		GameInstanse.Instance.Ingametutorial = JsonMapper.ToObject<List<bool>> (PlayerPrefs.GetString("INGAMETutorial_Bool"));
	}

	public void LoadData() {
		// Stage 70 having stat 2 opens stage 71 on every load; a stage 71 already cleared stays
		// cleared.
		StageSaveData chapter70 = Singleton<StageSaveDataManager>.Inst.GetData(70);
		// With no record for stage 70 there is nothing to unlock, so this branch leaves stage 71
		// untouched.
		if (chapter70 == null)
		{
		}
		else if (chapter70.stat == (int)STAGE_STAT.CLEAR)
		{
			StageSaveData chapter71 = Singleton<StageSaveDataManager>.Inst.GetData(71);
            // The id is set so the record written back carries the same number as the slot it is
            // saved to.
            chapter71.id = 71;
			chapter71.stat = System.Math.Max(chapter71.stat, (int)STAGE_STAT.OPEN);
			Singleton<StageSaveDataManager>.Inst.SaveData (71, chapter71);
		}

		LoadShare ();

		LoadAds ();
		
		Loadballlotterycount ();

		LoadAgilityHighScore ();

		GameInstanse.Instance.selectPongID = PlayerPrefs.GetString ("SelectPong_ID");
		GameInstanse.Instance.lot =   PlayerPrefs.GetInt("LOT_key_aura");
		GameInstanse.Instance.isSound = GlobalFunction.GetStringToBool (PlayerPrefs.GetString ("Sound_Mute"));		
		GameInstanse.Instance.isTutorial = GlobalFunction.GetStringToBool (PlayerPrefs.GetString ("Tutorial_Bool"));		
		GameInstanse.Instance.currentGold = PlayerPrefs.GetInt("Current_Gold");
		GameInstanse.Instance.islottery =   GlobalFunction.GetStringToBool (PlayerPrefs.GetString("Is_Lottery"));
		GameInstanse.Instance.stackBrickCount = PlayerPrefs.GetInt("Stack_Brick");
		GameInstanse.Instance.isclearcount = GlobalFunction.GetStringToBool(PlayerPrefs.GetString("Appraisal_Bool"));
		GameInstanse.Instance.newlottery = PlayerPrefs.GetInt ("NEW_LOTTERY");		
		loadingametuto ();
		GameInstanse.Instance.alldestorybrick = PlayerPrefs.GetInt ("ALL_DESTORY_BRICK");
		GameInstanse.Instance.ishumanclear = GlobalFunction.GetStringToBool (PlayerPrefs.GetString("IS_HUMAN_CLEAR"));
		GameInstanse.Instance.isalienclear = GlobalFunction.GetStringToBool (PlayerPrefs.GetString("IS_ALIEN_CLEAR"));
		GameInstanse.Instance.isgodclear = GlobalFunction.GetStringToBool (PlayerPrefs.GetString("IS_GOD_CLEAR"));
		// Decrypt runs first and JSON parsing second. This reverses SaveBall, which serializes to
		// JSON and then encrypts.
		GameInstanse.Instance.ball = JsonMapper.ToObject<List<gift>>(GlobalFunction.Decrypt(PlayerPrefs.GetString("IS_GET_BALL")));
		GameInstanse.Instance.DestoryGiftCont = PlayerPrefs.GetInt("IS_DESTORY_COUNT");
		GameInstanse.Instance.DestoryGiftLv = PlayerPrefs.GetInt("IS_DESTORY_LV");
		// Speed is not persisted; it is reset to 1.0 on every load.
		GameInstanse.Instance.pongspeed = 1.0f;
	}

	public void SaveBall() {
		PlayerPrefs.SetString ("IS_GET_BALL", GlobalFunction.encryption(JsonMapper.ToJson(GameInstanse.Instance.ball)));		
	}

	public void LoadShare() {
		// The explicit default of 0 means a missing key counts as no shares.
		GameInstanse.Instance.sharecount = PlayerPrefs.GetInt ("SHARE_COUNT", 0);	
	}

	public void SaveShare() {
		PlayerPrefs.SetInt ("SHARE_COUNT", GameInstanse.Instance.sharecount);	
	}

	/// <summary>
	/// Writes eleven groups of fields. The ball list, share count, ads flag, ball lottery count,
	/// agility score, stack bricks, lottery flag, in-game tutorial, destroy count/level and server
	/// keys are not written here; they need their own Save calls.
	/// </summary>
	public void SaveData() {
		SaveSelectPongID ();
		SaveSoundMute ();
		SaveTutorial ();
		SaveGold ();
		SaveisAppraisal ();
		SaveLot ();
		SaveNewLottery ();
		Savealldestorybrick ();
		SaveHumanClear ();
		SaveAlienClear ();
		SaveGodClear ();
	}

	public void SaveHumanClear() {
		PlayerPrefs.SetString ("IS_HUMAN_CLEAR", GlobalFunction.GetBoolToString (GameInstanse.Instance.ishumanclear));		
	}

	public void SaveAlienClear() {
		PlayerPrefs.SetString ("IS_ALIEN_CLEAR", GlobalFunction.GetBoolToString (GameInstanse.Instance.isalienclear));		
	}

	public void SaveGodClear() {
		PlayerPrefs.SetString ("IS_GOD_CLEAR", GlobalFunction.GetBoolToString (GameInstanse.Instance.isgodclear));		
	}

	public void Saveingametuto() {
		PlayerPrefs.SetString ("INGAMETutorial_Bool", JsonMapper.ToJson (GameInstanse.Instance.Ingametutorial));
	}

	public void Saveballlotterycount(){
		PlayerPrefs.SetInt ("Ball_Lottery_Count", GameInstanse.Instance.balllotterycount);
	}

	public void Saveads(){
		PlayerPrefs.SetString ("IS_BUY_ADS", GlobalFunction.GetBoolToString (GameInstanse.Instance.isADS));		
	}

	public void SaveLot(){
		PlayerPrefs.SetInt("LOT_key_aura", GameInstanse.Instance.lot);
	}

	public void SaveNewLottery(){
		PlayerPrefs.SetInt ("NEW_LOTTERY", GameInstanse.Instance.newlottery);
	}

	public void SaveSelectPongID(){
		PlayerPrefs.SetString ("SelectPong_ID", GameInstanse.Instance.selectPongID);		
	}

	/// <summary>
	/// Updates the in-memory value and the stored one together, so the two cannot drift apart.
	/// </summary>
	public void SaveSelectPongID(string value){
		GameInstanse.Instance.selectPongID = value;
		PlayerPrefs.SetString ("SelectPong_ID", value);
	}

	public void SaveTutorial() {
		PlayerPrefs.SetString ("Tutorial_Bool", GlobalFunction.GetBoolToString (GameInstanse.Instance.isTutorial));		
	}

	public void SaveTutorial(bool value) {
		GameInstanse.Instance.isTutorial = value;
		PlayerPrefs.SetString ("Tutorial_Bool", GlobalFunction.GetBoolToString (value));		
	}

	public void Saveislottery() {
		PlayerPrefs.SetString ("Is_Lottery", GlobalFunction.GetBoolToString (GameInstanse.Instance.islottery));	
	}//로또 확률이 있을때

	public void SaveisAppraisal(){
		PlayerPrefs.SetString ("Appraisal_Bool", GlobalFunction.GetBoolToString(GameInstanse.Instance.isclearcount));
	}

	public void SaveSoundMute() {
		PlayerPrefs.SetString ("Sound_Mute", GlobalFunction.GetBoolToString (GameInstanse.Instance.isSound));		
	}

	public void SaveSoundMute(bool mute) {
		GameInstanse.Instance.isSound = mute;
		PlayerPrefs.SetString ("Sound_Mute", GlobalFunction.GetBoolToString (mute));		
	}

	/// <summary>
	/// Adds a delta and stores the new total. For example, a count of 40 with value 5 becomes 45 in
	/// both memory and PlayerPrefs.
	/// </summary>
	public void SaveStackAddBrick(int value) {
		GameInstanse.Instance.stackBrickCount += value;
		PlayerPrefs.SetInt ("Stack_Brick", GameInstanse.Instance.stackBrickCount);		
	}

	public void SaveGold() {
		PlayerPrefs.SetInt ("Current_Gold", GameInstanse.Instance.currentGold);		
	}

	public void SaveGold(int value) {
		GameInstanse.Instance.currentGold = value;
		PlayerPrefs.SetInt ("Current_Gold", value);		
	}

	/// <summary>
	/// Adds a delta to the gold and stores the result; a negative value subtracts. For example,
	/// 1200 with -300 saves 900, and nothing limits the total.
	/// </summary>
	public void SaveAddGold(int value) {
		GameInstanse.Instance.currentGold += value;
		PlayerPrefs.SetInt ("Current_Gold", GameInstanse.Instance.currentGold);		
	}
		
	public void Savealldestorybrick() {
		PlayerPrefs.SetInt ("ALL_DESTORY_BRICK", GameInstanse.Instance.alldestorybrick);		
	}

	public void SaveAgilityHighScore() {
		PlayerPrefs.SetInt ("AGILITY_HIGH_SCORE", GameInstanse.Instance.AgilityHighScore);		
	}

	public void SaveDestorycount(){
		PlayerPrefs.SetInt ("IS_DESTORY_COUNT", GameInstanse.Instance.DestoryGiftCont);
	}

	public void SaveDestoryLv(){
		PlayerPrefs.SetInt ("IS_DESTORY_LV", GameInstanse.Instance.DestoryGiftLv);
	}

	public void Init() {
	}
	
	void OnApplicationQuit(){
		// Clearing the static field keeps the getter from handing out a component that Unity is
		// tearing down.
		manager = null;
	}
	
	void Awake() {
		// Keeps this object alive across scene changes, so the instance cached in manager stays
		// valid.
		DontDestroyOnLoad (this);
	}
}
