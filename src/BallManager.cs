using UnityEngine;

/// <summary>
/// The scene's balls. A stage's ball lines take them in order (Spawn puts those in
/// GameInstanse.ballList); the rest stay hidden.
/// </summary>
public class BallManager : MonoBehaviour {

	public static BallManager manager = null;
	public static BallManager Manager
	{
		get
		{
			if (manager == null)
			{
				manager = FindObjectOfType(typeof(BallManager)) as BallManager;
			}
			return manager;
		}
	}

	public GameObject[] balls;

	void Awake()
	{
		manager = this;
	}

	// Shows and launches the stage's balls.
	public void initball()
	{
		foreach (GameObject obj in GameInstanse.Instance.ballList)
		{
			obj.SetActive(true);
			BallMoveA move = obj.GetComponent<BallMoveA>();
			move.SetInit();
			move.StartBall();
		}
	}

	public void resetball()
	{
		foreach (GameObject obj in balls)
		{
			obj.GetComponent<BallMoveA>().Stop();
			obj.GetComponent<Ball>().SetColor(0);
		}
	}

	public void stopball()
	{
		foreach (GameObject obj in GameInstanse.Instance.ballList)
		{
			obj.GetComponent<BallMoveA>().Stop();
		}
	}

	// Brick 7: the balls go on unseen until the next brick hit (onhide).
	public void hide()
	{
		foreach (GameObject obj in GameInstanse.Instance.ballList)
		{
			obj.GetComponent<Ball>().sprite.alpha = 0f;
		}
	}

	public void onhide()
	{
		foreach (GameObject obj in balls)
		{
			obj.GetComponent<Ball>().sprite.alpha = 1f;
		}
	}

	public void novisible()
	{
		foreach (GameObject obj in balls)
		{
			obj.SetActive(false);
		}
	}

	// Shows the stage's balls (true) or hides every ball (false).
	public void visibleactive(bool visible)
	{
		foreach (GameObject obj in balls)
		{
			obj.SetActive(visible && GameInstanse.Instance.ballList.Contains(obj));
		}
	}

	// Touch held: colour 1; released: colour 0.
	public void changecolor(bool touched)
	{
		foreach (GameObject obj in balls)
		{
			obj.GetComponent<Ball>().SetColor(touched ? 1 : 0);
		}
	}
}
