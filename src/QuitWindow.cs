/*
 * Adds this window to backList when it is shown; RightButton quits the application.
 */
using UnityEngine;

public class QuitWindow : MonoBehaviour
{
	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
	}
	
	public void RightButton ()
	{
		Application.Quit();
	}
}
