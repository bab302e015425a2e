/*
 * Shows the currently selected ball on a sprite and its shadow, refreshing on enable and on every
 * OnBallChangeEvent.
 */
using UnityEngine;

public class PongBox : MonoBehaviour
{
    public UISprite pongSprite;
    public UISprite pongShadowSprite;

    public void OnChangeBall ()
    {
        // selectPongID is a numeric string and sprites are numbered from zero, so ID 5 shows c_4.
        // A non-numeric ID makes int.Parse throw.
        string ball = (int.Parse (GameInstanse.Instance.selectPongID) - 1).ToString ();
        if (ball != null) {
            pongSprite.spriteName = "c_" + ball;
            pongShadowSprite.spriteName = "c_" + ball;
        }
    }

    void OnEnable()
    {
        OnChangeBall();
    }

    void Start ()
    {
        EventManager.Manager.OnBallChangeEvent += OnChangeBall;
    }
}
