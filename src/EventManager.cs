/*
 * Central event hub: Manager finds the scene instance with FindObjectOfType on first use and
 * caches it. Each raise method invokes its event only when the event has subscribers. LOADTOOL
 * switches to tool mode and loads the tool scene.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
	
	public static EventManager _manager = null;
	public static EventManager Manager
	{
		get
		{
			if(_manager == null)
			{
				_manager = FindObjectOfType(typeof(EventManager)) as EventManager;
			}
			
			return _manager;
		}
	}

	public event System.Action<GameObject> OnGameOverEvent;
	public event System.Action OnGameClearEvent;
	public event System.Action<GameObject> OnBrickHitEvent;
	public event System.Action RefreshEvent;
	public event System.Action OnBallChangeEvent;
	public event System.Action OnUpgradeEvent;

	void OnApplicationQuit()
	{
		// Clearing the cache on quit makes the next Manager access search the scene again.
		_manager = null;
	}
	
	void OnDestory()
	{
		_manager = null;
	}


	//브릭이나 공을 사라시키거나 브릭을 강화시키는 이벤트
	public void OnUpgrade()
	{
		if(OnUpgradeEvent != null)
		{
			OnUpgradeEvent();
		}
	}

	public void OnBallChange()
	{
		// The change-ball sound plays only when something is subscribed.
		if(OnBallChangeEvent != null)
		{
			SoundManager.Manager.OnChangeBall();
			OnBallChangeEvent();
		}
	}

	//게임 오버 이벤트
	public void OnGameOver(GameObject obj)
	{
		if(OnGameOverEvent != null)
		{
			OnGameOverEvent(obj);
		}
	}

	public void OnGameClear()
	{
		if(OnGameClearEvent != null)
		{
			OnGameClearEvent();
		}
	}
	
	//브릭을 깼을 때 실행할것들. 파티클을 재생시키기, 브릭을 끄기
	public void OnBrickHit(GameObject obj)
	{
		if(OnBrickHitEvent != null)
		{
			OnBrickHitEvent(obj);
		}
	}
	
	public void Refresh()
	{
		if(RefreshEvent != null)
		{
			RefreshEvent();
		}
	}


	public void LOADTOOL()
	{
		GameInstanse.Instance.mode = MODE_STATE.TOOL_MODE;
		Application.LoadLevel ("GameToolScene");	
	}
}
