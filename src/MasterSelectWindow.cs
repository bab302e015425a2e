/*
 * Runs the master-mode picker, which has three tiers. The second tier unlocks once
 * GameInstanse.ishumanclear is set and the third once isalienclear is set. OnEnable draws each
 * locked tier with a lock sprite at reduced alpha, and each button handler checks the same flag
 * before starting. Starting a tier stores the mode, calls setstage to reset the shared master-run
 * state in GameInstanse, then picks the first stage and switches the game state to GAME_COUNT, so
 * setstage must run before stageList is read.
 */
using UnityEngine;

public class MasterSelectWindow : MonoBehaviour
{
    public UISprite AlienlabelSP;
    public UISprite GodlabelSP;
    public UILabel Alienlabel;
    public UILabel Godlabel;

    /// <summary>
    /// Locked tiers use alpha 150 of 255 so they look dimmed. Game sound is on while the window is
    /// open and is turned off again in OnDisable.
    /// </summary>
    void OnEnable ()
    {
        GameInstanse.Instance.backList.Add (gameObject);
        UIManager.Manager.topmenuhome ();
        UIManager.manager.gameTopMenuWindow.Chapter.SetActive (false);
        if (GameInstanse.Instance.ishumanclear) {
            AlienlabelSP.spriteName = "alian_agility";
            Alienlabel.color = new Color32 (255, 255, 255, 255);
        } else {
            AlienlabelSP.spriteName = "lock_agility";
            Alienlabel.color = new Color32 (255, 255, 255, 150);
        }
        if (GameInstanse.Instance.isalienclear) {
            GodlabelSP.spriteName = "got_agility";
            Godlabel.color = new Color32 (255, 255, 255, 255);
        } else {
            GodlabelSP.spriteName = "lock_agility";
            Godlabel.color = new Color32 (255, 255, 255, 150);
        }
        SoundManager.Manager.SetGameSound (true);
    }

    void OnDisable ()
    {
        UIManager.manager.topmenumenu ();
        SoundManager.Manager.SetGameSound (false);
    }

    public void Humanmode ()
    {
        Partytrack.sendEvent ("ChickModeStart");
        GameInstanse.Instance.master_mode = MASTER_MODE.HUMAN;
        setstage ();
        // setstage has just set mastermodecount to 1, so this reads stageList[0], the first stage
        // of the run.
        GameInstanse.Instance.stageNumber = GameInstanse.Instance.stageList [GameInstanse.Instance.mastermodecount - 1];
        GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
    }

    public void Alienmode ()
    {
        // The event is sent before the unlock check, so it fires even when the tier is locked and
        // only the popup is shown.
        Partytrack.sendEvent ("HumanModeStart");
        if (GameInstanse.Instance.ishumanclear) {
            GameInstanse.Instance.master_mode = MASTER_MODE.ALIEN;
            setstage ();
            GameInstanse.Instance.stageNumber = GameInstanse.Instance.stageList [GameInstanse.Instance.mastermodecount - 1];
            GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
        } else {
            UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [167]);
        }
    }

    public void Godmode ()
    {
        Partytrack.sendEvent ("GodModeStart");
        if (GameInstanse.Instance.isalienclear) {
            GameInstanse.Instance.master_mode = MASTER_MODE.GOD;
            setstage ();
            GameInstanse.Instance.stageNumber = GameInstanse.Instance.stageList [GameInstanse.Instance.mastermodecount - 1];
            GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
        } else {
            UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [168]);
        }
    }

    /// <summary>
    /// Resets a master run: clears laststageid, maxrelivecount and the master score, shows the
    /// best-score slot with AgilityHighScore, and sets mastermodecount and the master label to 1.
    /// Every caller reads stageList right after this returns.
    /// </summary>
    void setstage ()
    {
        UIManager.manager.topMenuWindow.destorybrickgo.SetActive (false);
        GameInstanse.Instance.laststageid = 0;
        GlobalFunction.setRandomstage ();
        UIManager.manager.gameTopMenuWindow.setStage (string.Empty);
        UIManager.manager.gameTopMenuWindow.SetMasterScore (0);
        UIManager.manager.gameTopMenuWindow.best.SetActive (true);
        UIManager.manager.gameTopMenuWindow.SetBestSocre (GameInstanse.Instance.AgilityHighScore);
        GameInstanse.Instance.maxrelivecount = 0;
        GameInstanse.Instance.mastermodecount = 1;
        UIManager.manager.gameTopMenuWindow.setMaster ("1");
    }
}
