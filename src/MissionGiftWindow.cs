/*
 * Gift popup that hides the top menu and ad window while open, registers itself on backList, and
 * restores the top menu when closed.
 */
using UnityEngine;

public class MissionGiftWindow : MonoBehaviour
{
    public UISprite gift;
    public UILabel ballgifttext;

    void OnEnable ()
    {
        GameInstanse.Instance.backList.Add (gameObject);
        UIManager.manager.topMenuWindow.gameObject.SetActive (false);
        UIManager.manager.ADWindow.gameObject.SetActive (false);
        // Random.Range with int bounds excludes the upper bound, so the sprite is one of
        // adgiftbox0 to adgiftbox4.
        gift.spriteName = "adgiftbox" + UnityEngine.Random.Range (0, 5);
        // laststageid is zero-based, so it is shown plus one.
        ballgifttext.text = string.Format (StringDataManager.Manager.menuStringData [144], GameInstanse.Instance.laststageid + 1);
    }

    void OnDisable ()
    {
        GameInstanse.Instance.backList.Remove (gameObject);
        UIManager.manager.topMenuWindow.gameObject.SetActive (true);
    }
}
