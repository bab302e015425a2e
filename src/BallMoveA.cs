using UnityEngine;

/// <summary>
/// Moves a ball from its stage line's speed and angle at the game's time scale and bounces it off
/// whatever it collides with.
/// </summary>
public class BallMoveA : MonoBehaviour {

	public float speed;
	// Degrees, 0 up and turning anticlockwise, as the tool traces it.
	public float angle;
	public Vector3 startPos;

	float moveSpeed;
	Vector3 dir;
	bool isMove;

	void Awake()
	{
		startPos = transform.position;
	}

	void Update()
	{
		if (isMove)
		{
			transform.position += dir * moveSpeed * Time.deltaTime;
		}
	}

	public void SetInit()
	{
		isMove = false;
		transform.position = startPos;
		moveSpeed = speed;
		float rad = (360.0f - angle) * Mathf.Deg2Rad;
		dir = new Vector3(Mathf.Sin(rad), Mathf.Cos(rad), 0);
	}

	public void StartBall()
	{
		isMove = true;
	}

	public void Stop()
	{
		isMove = false;
	}

	// Brick 6.
	public void SetSpeedup()
	{
		moveSpeed += GameDefine.SPRING_SPEEDUP;
	}

	// Brick 9.
	public void SetSpeeddown()
	{
		moveSpeed += GameDefine.SPRING_SPEEDDOWN;
	}

	/// <summary>
	/// Turns away from the other object on the axis where the ball sits outside it (offset
	/// measured in the other's scale, so a long thin wall reflects across its thin side).
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		Vector3 d = transform.position - col.transform.position;
		Vector3 s = col.transform.lossyScale;
		if (Mathf.Abs(d.x / s.x) > Mathf.Abs(d.y / s.y))
		{
			dir.x = Mathf.Abs(dir.x) * Mathf.Sign(d.x);
		}
		else
		{
			dir.y = Mathf.Abs(dir.y) * Mathf.Sign(d.y);
		}
	}
}
