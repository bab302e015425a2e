/*
 * Confirmation dialog for master mode: the left button just closes it, and the right button hides
 * the windows, sets GAME_WAITING and MASTER mode, and opens the start window.
 */
using UnityEngine;

public class MasterModeADWindow : MonoBehaviour
{
	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
	}

	public void LeftButton ()
	{
		GameInstanse.Instance.backList.Remove(gameObject);
		gameObject.SetActive(false);
	}

	public void RightButton ()
	{
		UIManager.Manager.WindowVisible(false);
		gameObject.SetActive(false);
		UIManager.Manager.startWindow.SetActive(true);
		GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
		GameInstanse.Instance.gameMode = GAME_MODE.MASTER;
		UIManager.manager.ADWindow.gameObject.SetActive(false);
		UIManager.manager.OnSelectMaster();
	}
}
