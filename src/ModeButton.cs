/*
 * Button that stores its configured GAME_MODE in GameInstanse and opens the matching selection
 * screen. Background music is stopped and the ad window hidden on every click.
 */
using UnityEngine;

public class ModeButton : MonoBehaviour
{
    public GAME_MODE gameMode;

    void OnClick ()
    {
        SoundManager.manager.SetSoundPlay (SOUND.BackGround, false);
        UIManager.manager.ADWindow.gameObject.SetActive (false);
        GameInstanse.Instance.gameMode = gameMode;
        // Only STAGE and MASTER send an event and open a screen; any other mode is stored with
        // nothing else done.
        switch (gameMode) {
            case GAME_MODE.STAGE:
                Partytrack.sendEvent ("StagemodeClick");
                UIManager.manager.OnSelectStage ();
                break;
            case GAME_MODE.MASTER:
                Partytrack.sendEvent ("MastermodeClick");
                UIManager.manager.OnSelectMaster ();
                break;
        }
    }
}
