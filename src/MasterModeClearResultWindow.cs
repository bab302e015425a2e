/*
 * Shows the clear result of a master mode stage. OnEnable registers the window on backList,
 * replays its tweens, hides both top menus, plays the clear sound, fills the texts by master_mode
 * and schedules two fireworks. OnDisable calls masterModeResult and shows both menus again.
 */
using UnityEngine;

public class MasterModeClearResultWindow : MonoBehaviour
{

	public GameObject prefabfirework;

	public AudioClip Clear;

	public TweenAlpha mainTA;

	public TweenScale mainTS;

	public TweenAlpha ButtonTA;

	public UILabel Text;

	public UILabel NextText;
	
	public Transform bomb;

	void OnEnable ()
	{
		GameInstanse.Instance.backList.Add(gameObject);
		mainTA.ResetToBeginning();
		mainTA.enabled = true;
		mainTS.ResetToBeginning();
		mainTS.enabled = true;
		ButtonTA.ResetToBeginning();
		ButtonTA.enabled = true;

		UIManager.manager.gameTopMenuWindow.gameObject.SetActive(false);
		UIManager.manager.topMenuWindow.gameObject.SetActive(false);
		SoundManager.manager.PlayOneShot(Clear);
		// HUMAN and ALIEN build their texts from format entries of the menu string table. GOD uses
		// fixed entries, and any other value leaves the labels unchanged.
		switch (GameInstanse.Instance.master_mode)
		{
			case MASTER_MODE.HUMAN:
				Text.text = string.Format(StringDataManager.Manager.menuStringData[157],
					                           StringDataManager.Manager.menuStringData[158],
					                           StringDataManager.Manager.menuStringData[159]);
				NextText.text = string.Format(StringDataManager.Manager.menuStringData[156],
					                                   StringDataManager.Manager.menuStringData[159]);
				break;
			case MASTER_MODE.ALIEN:
				Text.text = string.Format(StringDataManager.Manager.menuStringData[157],
				                          StringDataManager.Manager.menuStringData[159],
				                          StringDataManager.Manager.menuStringData[161]);
				NextText.text = string.Format(StringDataManager.Manager.menuStringData[156],
					                                   StringDataManager.Manager.menuStringData[161]);
				break;
			case MASTER_MODE.GOD:
				Text.text = StringDataManager.Manager.menuStringData[160];
				NextText.text = StringDataManager.Manager.menuStringData[162];
				break;
			default:
				break;
		}
		// Two separate Invokes spawn two fireworks, at 0.5 and 1.0 seconds.
		Invoke("firework", 0.5f);
		Invoke("firework", 1.0f);
	}

	void OnDisable ()
	{
		UIManager.manager.masterModeResult();
		UIManager.manager.gameTopMenuWindow.gameObject.SetActive(true);
		UIManager.manager.topMenuWindow.gameObject.SetActive(true);
	}

	public void firework ()
	{
		// Each call creates a new firework instance at bomb's position.
		Instantiate(prefabfirework, bomb.transform.position,Quaternion.identity);
	}
}
