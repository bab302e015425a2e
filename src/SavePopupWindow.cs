/*
 * Confirm dialog: OK sends OnSaveOK to toolManager and then hides the window; NO only hides it.
 */
using UnityEngine;

public class SavePopupWindow : MonoBehaviour
{
	void OnOK ()
	{
		toolManager.SendMessage("OnSaveOK");
		
		gameObject.SetActive(false);
	}
	
	void OnNO ()
	{
		gameObject.SetActive(false);
	}
		
	public GameObject toolManager;
}
