using UnityEngine;

/// <summary>
/// Holds the sprite references for the ball button; it has no behaviour of its own.
/// </summary>
public class ADPongBox : MonoBehaviour
{
	/// <summary>
	///  公ボタンの画像
	/// </summary>
	public UISprite pongSprite;

	/// <summary>
	/// 公ボタンの画像陰影
	/// </summary>
	public UISprite pongShadowSprite;
}
