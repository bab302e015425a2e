using UnityEngine;
using System.Collections;

/// <summary>
/// A play ball: its colour (0 or 1, switched by touch through BallManager), the power it takes
/// off an hp brick, and its game-over sequence.
/// </summary>
public class Ball : MonoBehaviour {

	public int color;
	public int power = 1;
	// Trail effect.
	public ParticleSystem particle;
	public UISprite sprite;

	public void SetColor(int value)
	{
		color = value;
		sprite.color = color == 0 ? Color.white : Color.black;
	}

	/// <summary>
	/// GameManager sets GAME_DIE before this; the ball blinks, then the state goes to GAME_OVER.
	/// </summary>
	public void gameover()
	{
		StartCoroutine(GameOverBlink());
	}

	IEnumerator GameOverBlink()
	{
		for (int i = 0; i < 3; i++)
		{
			sprite.alpha = 0f;
			yield return new WaitForSeconds(0.2f);
			sprite.alpha = 1f;
			yield return new WaitForSeconds(0.2f);
		}
		GameInstanse.Instance.state = GAME_STATE.GAME_OVER;
	}

	// Sent by BrickHit when the last brick breaks.
	void StopBall()
	{
		GetComponent<BallMoveA>().Stop();
	}
}
