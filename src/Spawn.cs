/*
 * Turns the saved stage text into scene objects, tracked in GameInstanse's lists and counters.
 * SetSpawn clears the previous stage through BricksClear, then hands each line, by its first
 * field, to SetBall, SetBlackHole or SetBrick; a brick and its shadow get the same motion through
 * SetMotion. VisibleBrick hides or shows what was spawned without destroying it.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// Builds a stage from GameInstanse.brickString, one object a line (the format GameToolManager
/// saves): "1000,speed,angle,x,y[,wall]" a ball, "3,x,y,0,id,..." a black hole, and
/// "colour,x,y,angle,size,moveDir,moveSpeed,rotateDir,rotateSpeed,hp" a brick with its shadow.
/// </summary>
public class Spawn : MonoBehaviour {

	public GameObject brick;
	public GameObject blackHole;
	public GameObject shadow;
	public AttachWall attachWall;

	public void SetSpawn()
	{
		BricksClear();

		string[] lines = GameInstanse.Instance.brickString.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] strs = lines[i].Split(',');
			// The empty entry after the last '\n'.
			if (strs.Length < 5)
			{
				continue;
			}

			// The first field picks the kind: 1000 a ball, 3 a black hole, any other number a
			// brick colour, so colour 3 can never be a brick.
			switch (int.Parse(strs[0]))
			{
			case 1000:
				SetBall(strs);
				break;
			case 3:
				SetBlackHole(strs);
				break;
			default:
				SetBrick(strs);
				break;
			}
		}
	}

	void SetBall(string[] strs)
	{
		// The next pooled ball, counted from ballList, which BricksClear emptied: the first ball
		// line takes balls[0], the second balls[1]; ball lines must not outnumber BallManager's
		// balls.
		GameObject obj = BallManager.Manager.balls[GameInstanse.Instance.ballList.Count];
		BallMoveA move = obj.GetComponent<BallMoveA>();
		// Floats use the invariant culture, so "0.5" reads the same on a device whose locale
		// writes a decimal comma.
		move.speed = float.Parse(strs[1], CultureInfo.InvariantCulture);
		move.angle = float.Parse(strs[2], CultureInfo.InvariantCulture);
		move.startPos = new Vector3(float.Parse(strs[3], CultureInfo.InvariantCulture), float.Parse(strs[4], CultureInfo.InvariantCulture), obj.transform.position.z);
		obj.transform.position = move.startPos;

		// Only the first ball line carries the wall value.
		if (GameInstanse.Instance.ballList.Count == 0)
		{
			attachWall.SetWall();
		}
		GameInstanse.Instance.ballList.Add(obj);
	}

	void SetBlackHole(string[] strs)
	{
		// Field 3 is not read; field 4 is the black hole's id.
		Vector3 pos = new Vector3(float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture), 0);
		GameObject obj = (GameObject)Instantiate(blackHole, pos, Quaternion.identity);
		obj.GetComponent<BlackHole>().SetBlackHole(int.Parse(strs[4]));
		GameInstanse.Instance.blackHoleList.Add(obj);
	}

	void SetBrick(string[] strs)
	{
		// A brick line needs all ten fields; with five to nine, reading a missing field throws.
		int color = int.Parse(strs[0]);
		Vector3 pos = new Vector3(float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture), 0);
		float angle = float.Parse(strs[3], CultureInfo.InvariantCulture);
		int sizeType = int.Parse(strs[4]);
		int moveDir = int.Parse(strs[5]);
		float moveSpeed = float.Parse(strs[6], CultureInfo.InvariantCulture);
		int rotateDir = int.Parse(strs[7]);
		float rotateSpeed = float.Parse(strs[8], CultureInfo.InvariantCulture);
		int hp = int.Parse(strs[9]);

		GameObject obj = (GameObject)Instantiate(brick, pos, Quaternion.identity);
		Brick thisBrick = obj.GetComponent<Brick>();
		// Colour and size are set before ColorChange and SizeChange, which apply them.
		thisBrick.color = color;
		thisBrick.brickSizeType = sizeType;
		thisBrick.SetAngle(angle);
		thisBrick.MoveDir = moveDir;
		thisBrick.MoveSpeed = moveSpeed;
		thisBrick.RotateDir = rotateDir;
		thisBrick.RotateSpeed = rotateSpeed;
		thisBrick.HP = hp;
		thisBrick.ColorChange();
		thisBrick.SizeChange();
		SetMotion(obj, moveDir, moveSpeed, rotateDir, rotateSpeed);

		// The shadow sits behind the brick and moves with it.
		GameObject shadowObj = (GameObject)Instantiate(shadow, pos + new Vector3(0, 0, 1), Quaternion.identity);
		Shadow thisShadow = shadowObj.GetComponent<Shadow>();
		thisShadow.brickSizeType = sizeType;
		thisShadow.SizeChange();
		thisShadow.SetAngle(angle);
		SetMotion(shadowObj, moveDir, moveSpeed, rotateDir, rotateSpeed);

		// The shadow's index in shadowList, taken before the Add: a stage's third brick gets 2.
		thisBrick.shadowNum = GameInstanse.Instance.shadowList.Count;
		GameInstanse.Instance.shadowList.Add(shadowObj);
		// Counts every brick, white included, unlike brickCount.
		GameInstanse.Instance.shadowBrickCount++;
		GameInstanse.Instance.brickList.Add(obj);

		// Every brick but white is broken by some ball hit (BrickHit), so the clear waits on it.
		if (color != (int)BRICK_COLOR.BRICK_WHITE)
		{
			GameInstanse.Instance.brickCount++;
		}
	}

	void SetMotion(GameObject obj, int moveDir, float moveSpeed, int rotateDir, float rotateSpeed)
	{
		BrickMove move = obj.GetComponent<BrickMove>();
		move.MoveDir = moveDir;
		move.MoveSpeed = moveSpeed;
		// Runs after the line's direction and speed are set, so it starts from them.
		move.Initialization();

		BrickRotate rotate = obj.GetComponent<BrickRotate>();
		rotate.rotateDir = rotateDir;
		rotate.rotateSpeed = rotateSpeed;
	}

	/// <summary>
	/// Balls are untouched; only spawned bricks, shadows and black holes toggle.
	/// </summary>
	public void VisibleBrick(bool visible)
	{
		foreach (GameObject obj in GameInstanse.Instance.brickList)
		{
			obj.SetActive(visible);
		}
		foreach (GameObject obj in GameInstanse.Instance.shadowList)
		{
			obj.SetActive(visible);
		}
		foreach (GameObject obj in GameInstanse.Instance.blackHoleList)
		{
			obj.SetActive(visible);
		}
	}

	public void BricksClear()
	{
		foreach (GameObject obj in GameInstanse.Instance.brickList)
		{
			// Destroy takes effect later in the frame; the lists below are emptied at once, ready
			// for SetSpawn.
			Destroy(obj);
		}
		foreach (GameObject obj in GameInstanse.Instance.shadowList)
		{
			Destroy(obj);
		}
		foreach (GameObject obj in GameInstanse.Instance.blackHoleList)
		{
			Destroy(obj);
		}
		GameInstanse.Instance.brickList.Clear();
		GameInstanse.Instance.shadowList.Clear();
		GameInstanse.Instance.blackHoleList.Clear();
		// Balls are pooled, so they leave the list without being destroyed.
		GameInstanse.Instance.ballList.Clear();
		GameInstanse.Instance.brickCount = 0;
		GameInstanse.Instance.shadowBrickCount = 0;
	}
}
