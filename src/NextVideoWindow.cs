/*
 * Replays its scale tween on each enable, and after three seconds asks the stage result window for
 * the next video and hides itself. Disabling it earlier cancels that call.
 */
using UnityEngine;

public class NextVideoWindow : MonoBehaviour
{
    public TweenScale box;

	void OnEnable () {
        box.enabled = true;
        box.ResetToBeginning();
        Invoke("st", 3f);
	}

	void OnDisable () {
        CancelInvoke("st");
	}

    void st()
    {
        CancelInvoke("st");
        UIManager.manager.stageModeResultWindow.NextVideo();
        gameObject.SetActive(false);
    }
}
