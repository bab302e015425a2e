/*
 * On click, closes the taeget window. In game mode it restores the time scale (1 in TutorialScene,
 * otherwise pongspeed) and removes the window from backList. In tool mode it also loads scene
 * index 4. In any other mode the click does nothing.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
	public GameObject taeget;

	void OnClick()
	{
        if (GameInstanse.Instance.mode == (MODE_STATE.GAME_MODE))
        {
            if (Application.loadedLevelName == "TutorialScene")
            {
                Time.timeScale = 1.0f;
            }
            else
            {
                Time.timeScale = GameInstanse.Instance.pongspeed;
            }
            GameInstanse.Instance.backList.Remove(taeget);
            taeget.SetActive(false);
        }
        else if(GameInstanse.Instance.mode == MODE_STATE.TOOL_MODE)
        {
            Application.LoadLevel(4);
            GameInstanse.Instance.backList.Remove(taeget);
            taeget.SetActive(false);
        }
	}
}
