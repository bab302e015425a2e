using UnityEngine;

/// <summary>
/// Per-ball save record. Time fields are kept as strings.
/// </summary>
public class Pongsave {
	public int ID;
	public string getTime;
	public int isget;
	public int gold;
	public string EndTime;
	public int isuse;//isuse >0일때 사용하는 것이다.
}
