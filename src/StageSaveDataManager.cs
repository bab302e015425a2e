using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Keeps every chapter's StageSaveData (1..GameDefine.STAGE_LENGTH) in PlayerPrefs as one JSON
/// list. A new game has chapter 1 open and the rest locked. Callers change the object GetData
/// hands back and then pass it to SaveData.
/// </summary>
public class StageSaveDataManager : Singleton<StageSaveDataManager>
{
	const string KEY = "Stage_Save_Data";

	List<StageSaveData> stages;

	public void Init()
	{
		string saved = PlayerPrefs.GetString(KEY);
		if (saved.Length > 0) {
			stages = JsonMapper.ToObject<List<StageSaveData>>(saved);
			return;
		}

		stages = new List<StageSaveData>();
		for (int i = 1; i <= GameDefine.STAGE_LENGTH; i++) {
			StageSaveData data = new StageSaveData();
			data.id = i;
			stages.Add(data);
		}
		stages[0].stat = (int)STAGE_STAT.OPEN;
		Save();
	}

	/// <summary>
	/// Null for a chapter outside 1..STAGE_LENGTH.
	/// </summary>
	public StageSaveData GetData(int chapter)
	{
		if (stages == null)
			Init();
		if (chapter < 1 || chapter > stages.Count)
			return null;
		return stages[chapter - 1];
	}

	public void SaveData(int chapter, StageSaveData data)
	{
		if (stages == null)
			Init();
		stages[chapter - 1] = data;
		Save();
	}

	void Save()
	{
		PlayerPrefs.SetString(KEY, JsonMapper.ToJson(stages));
	}
}
