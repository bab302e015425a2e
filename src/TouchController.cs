using UnityEngine;

public class TouchController : MonoBehaviour
{
	/// <summary>
	/// Flipped on each touch start, but it is never read.
	/// </summary>
	private bool flag = false;

	// Use this for initialization
	void Start()
	{
		flag = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		TouchUpdate();
 
	}
	
	
	/// <summary>
	/// Only the first touch is read. It returns whether any touch existed, but the caller ignores
	/// the result.
	/// </summary>
	private bool TouchUpdate()
	{
		int count = Input.touchCount;
		
		// 没有触摸事件，直接表示不成功
		if(count == 0)
		{
			return false;
		}
		
		Touch touch = Input.GetTouch(0);
		
		// 开始触摸事件
		if(touch.phase == TouchPhase.Began)
		{
			flag = !flag;
			BallManager.manager.changecolor(true);
		}
		
		if(touch.phase == TouchPhase.Ended)
		{
			BallManager.manager.changecolor(false);
		}
		
		return true;
	}

}
