using UnityEngine;

/// <summary>
/// A scene button that shows a window when tapped (what NGUI's UIButtonActivate does), for windows
/// the game's code has no opener for.
/// </summary>
public class Opener : MonoBehaviour
{
	public GameObject window;

	void OnClick()
	{
		window.SetActive(true);
	}
}
