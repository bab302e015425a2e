using UnityEngine;

/// <summary>
/// The "Login" scene's interface: the loading object RankServer shows while it waits.
/// </summary>
public class LoginUIManager : MonoBehaviour
{
	public static LoginUIManager Manager = null;

	public GameObject loadingObject;

	void Awake()
	{
		Manager = this;
	}

	public void loading(bool show)
	{
		loadingObject.SetActive(show);
	}
}
