/*
 * Loads a scene by name for each menu choice. The survival path sets stageNumber to 1 before
 * loading the in-game scene.
 */
using UnityEngine;

public class ModeWindow : MonoBehaviour
{
    public UIPanel modePanel;

    void OnClassic ()
    {
        print ("OnClassic");
        Application.LoadLevel ("MenuScene");
    }

    void OnSurvival ()
    {
        print ("OnSurvival");
        GameInstanse.Instance.stageNumber = 1;
        Application.LoadLevel ("InGameScene");
    }
}
