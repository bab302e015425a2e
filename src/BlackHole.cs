using UnityEngine;

/// <summary>
/// A black hole; stages and the tool keep its id in the brick size field.
/// </summary>
public class BlackHole : MonoBehaviour {

	public int holeID;
	public UILabel idLabel;

	public void SetBlackHole(int id)
	{
		holeID = id;
		idLabel.text = id.ToString();
	}
}
