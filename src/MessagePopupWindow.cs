/*
 * Shows a short status message that fades in over half a second and starts fading out two seconds
 * after the call.
 */
using UnityEngine;

public class MessagePopupWindow : MonoBehaviour
{
    public UILabel messageLabel;

    /// <summary>
    /// Codes 0 to 3 and 101 map to fixed texts, and any other code shows a fallback error text.
    /// CancelInvoke drops a pending fade-out from an earlier call, so a new message restarts the
    /// two-second timer instead of being faded early.
    /// </summary>
    public void SetMessage (int messageType)
    {
        messageLabel.gameObject.SetActive (true);
        string message = null;
        switch (messageType) {
            case 0:
                message = "저장을 완료 하였습니다";
                break;
            case 1:
                message = "불러오기를 완료 하였습니다.";
                break;
            case 2:
                message = "불러올 파일이 없습니다.";
                break;
            case 3:
                message = "블럭이 전부삭제 되었습니다.";
                break;
            case 101:
                message = "블럭의 속성이 변경되었습니다.";
                break;
            default:
                message = "MISSSING ERROR!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!";
                break;
        }
        TweenAlpha tween = messageLabel.GetComponent<TweenAlpha> ();
        tween.from = 0f;
        tween.to = 1f;
        tween.duration = 0.5f;
        tween.ResetToBeginning ();
        tween.enabled = true;
        messageLabel.text = message;
        CancelInvoke ();
        Invoke ("visibleMessage", 2f);
    }

    /// <summary>
    /// Plays the same TweenAlpha in reverse, from 1 to 0 over 0.5 seconds. It only dims the label
    /// and leaves it active.
    /// </summary>
    public void visibleMessage ()
    {
        TweenAlpha tween = messageLabel.GetComponent<TweenAlpha> ();
        tween.duration = 0.5f;
        tween.from = 1f;
        tween.to = 0f;
        tween.ResetToBeginning ();
        tween.enabled = true;
    }
}
