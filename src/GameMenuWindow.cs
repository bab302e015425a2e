using UnityEngine;

/// <summary>
/// The pause menu: time stops while it is open (not on the back list: GameManager.BackKeyUpdate
/// opens and resumes it).
/// </summary>
public class GameMenuWindow : MonoBehaviour
{
	public bool ispause;

	void OnEnable()
	{
		ispause = true;
		Time.timeScale = 0f;
	}

	void OnDisable()
	{
		ispause = false;
	}

	// Play runs on at the ball speed; elsewhere (countdown, menus) at normal time. An open in-game
	// tutorial keeps time stopped: its close starts play.
	public void OnResume()
	{
		Time.timeScale = UIManager.Manager.ingametutorialWindow.gameObject.activeSelf ? 0f
			: GameInstanse.Instance.state == GAME_STATE.GAME_PLAYING ? GameInstanse.Instance.pongspeed : 1f;
		gameObject.SetActive(false);
	}
}
