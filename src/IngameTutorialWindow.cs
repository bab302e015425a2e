using UnityEngine;

/// <summary>
/// The in-game tutorial ("IngameTutorial") GameManager opens with time stopped on the first visit
/// to stages 12, 31, 39, 102 and 7 (tutono 1..5, flag index tutono - 1).
/// </summary>
public class IngameTutorialWindow : MonoBehaviour
{
	public int tutono;
	public UISprite image;

	void OnEnable()
	{
		image.spriteName = "ingametutorial" + tutono;
		GameInstanse.Instance.backList.Add(gameObject);
	}

	// Seen once: the flag is saved, play resumes at the ball speed.
	public void CloseBtn()
	{
		GameInstanse.Instance.Ingametutorial[tutono - 1] = true;
		GameCtrlManager.manager.Saveingametuto();
		Time.timeScale = GameInstanse.Instance.pongspeed;
		GameInstanse.Instance.backList.Remove(gameObject);
		gameObject.SetActive(false);
	}
}
