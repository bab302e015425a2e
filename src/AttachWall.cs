using UnityEngine;

/// <summary>
/// The play field's background and walls. The four border walls are always there; a stage's wall
/// value (the first ball line's last field) picks which attached wall set is shown.
/// </summary>
public class AttachWall : MonoBehaviour {

	public UISprite bg;
	public UISprite[] wallSprites;
	// Attached wall sets by wall value (index 0: the plain field).
	public GameObject[] walls;
	public int currentValue;

	int bgNumber;

	public void setbg(int no)
	{
		bgNumber = no;
		bg.spriteName = "bg" + no;
	}

	// Border walls take the colour of the current background.
	public void SetWallColor()
	{
		foreach (UISprite sprite in wallSprites)
		{
			sprite.spriteName = "wall" + bgNumber;
		}
	}

	public void HideWalls()
	{
		foreach (GameObject wall in walls)
		{
			wall.SetActive(false);
		}
	}

	// Reads the wall value from the first line of GameInstanse.brickString (ball 0).
	public void SetWall()
	{
		string[] strs = GameInstanse.Instance.brickString.Split('\n')[0].Split(',');
		currentValue = strs.Length > 5 ? int.Parse(strs[5]) : 0;
		HideWalls();
		walls[currentValue].SetActive(true);
	}
}
