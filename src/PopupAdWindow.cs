/*
 * Adds this popup to backList when it is shown; its button sets the pause flag and opens a store
 * page.
 */
using UnityEngine;

public class PopupAdWindow : MonoBehaviour 
{

	void OnEnable()
	{
		GameInstanse.Instance.backList.Add(gameObject);
		
	}
	
	public void Button()
	{
		GameInstanse.Instance.isapplicationpause = true;
		Application.OpenURL("market://details?id=com.raltania.crashclimber");
	}
}
