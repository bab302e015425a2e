/*
 * Runs the credits scene as a looping mini-game on the shared state in GameInstanse. Start
 * subscribes to the game-over and brick-hit events and sets GAME_AGAIN, so the first Update
 * reactivates every brick and restarts the ball. Each game over sets GAME_AGAIN again and repeats
 * that reset. When every brick has been hit, the logo appears and the ball is hidden. On Android
 * the back key loads InGameScene.
 */
using UnityEngine;

public class CreditManager : MonoBehaviour 
{
	public GameObject ball;
	public GameObject[] bricks;
	int brickCount;
	public GameObject Logo;
	// Use this for initialization
	void Start () 
	{
		EventManager.Manager.OnGameOverEvent += GameOverState;
		EventManager.Manager.OnBrickHitEvent += OnBrickHit;
		GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
		Init();
	}
	
	void GameOverState(GameObject obj)
	{
		GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
	}
	void BackKeyUpdate() {		
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("InGameScene");
		}
	}
	
	void OnBrickHit(GameObject obj)
	{
		brickCount--;
		if(brickCount <= 0)
		{
			Logo.SetActive(true);
			ball.gameObject.SetActive(false);
		}
	}

	void OnExit()
	{
		Application.LoadLevel("InGameScene");
	}

	void Init()
	{
		brickCount = bricks.Length;
		foreach(GameObject _brick in bricks)
		{
			_brick.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {

		GameStateUpate();
		BackKeyUpdate();
	}

	void GameStateUpate()
	{
		switch(GameInstanse.Instance.state)
		{
		case GAME_STATE.GAME_AGAIN:
			Init();
			ball.GetComponent<BallMoveA>().SetInit();
			ball.GetComponent<BallMoveA>().StartBall();
			GameInstanse.Instance.state = GAME_STATE.GAME_PLAYING;
			break;
		case GAME_STATE.GAME_OVER:
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			break;
		case GAME_STATE.GAME_CLEAR:
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			break;
		}
	}
}
