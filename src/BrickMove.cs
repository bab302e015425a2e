/*
 * Slides a brick along one axis at MoveSpeed units per second, scaled by Time.deltaTime. HitMove
 * reverses the direction on request.
 */
using UnityEngine;

public class BrickMove : MonoBehaviour {
	public enum MOVE_DIR{
		EAST=0,
		WEST,
		NOTH,
		SOUTH
	}

	public MOVE_DIR dir;
	/// <summary>
	/// Initialization reads this once, in Start. A value of 0 stops Update from moving the brick,
	/// and values outside 1 to 4 leave dir as set in the inspector.
	/// </summary>
	public int MoveDir = 1; // 1=east 2=west 3=north 4=south
	public float MoveSpeed = 1f;
	// Use this for initialization
	void Start () {
		Initialization ();
	}
	
	// Update is called once per frame
	void Update () {
		if(MoveDir != 0)
		{
			Movement ();
		}
	}
	
	public void Initialization()
	{
		if(MoveDir == 1)
		{
			dir = MOVE_DIR.EAST;
		}
		else if(MoveDir == 2)
		{
			dir = MOVE_DIR.WEST;
		}
		else if(MoveDir == 3)
		{
			dir = MOVE_DIR.NOTH;
		}
		else if(MoveDir == 4)
		{
			dir =MOVE_DIR.SOUTH;
		}
	}
	
	void Movement()
	{
		Vector3 position = transform.position;
		if(dir == MOVE_DIR.EAST)
		{
			position.x = transform.position.x + MoveSpeed * Time.deltaTime;
			transform.position = position;
		}
		else if(dir == MOVE_DIR.WEST)
		{
			position.x = transform.position.x - MoveSpeed * Time.deltaTime;
			transform.position = position;
		}
		else if(dir == MOVE_DIR.NOTH)
		{
			position.y = transform.position.y + MoveSpeed * Time.deltaTime;
			transform.position = position;
		}
		else if(dir == MOVE_DIR.SOUTH)
		{
			position.y = transform.position.y - MoveSpeed * Time.deltaTime;
			transform.position = position;
		}
	}
	
	/// <summary>
	/// Flips the direction on the same axis, east with west and north with south, so a brick
	/// bounces back from a wall.
	/// </summary>
	public void HitMove()
	{
		if(dir == MOVE_DIR.EAST)
		{
			dir = MOVE_DIR.WEST;
		}
		else if(dir == MOVE_DIR.WEST)
		{
			dir = MOVE_DIR.EAST;
		}
		else if(dir == MOVE_DIR.NOTH)
		{
			dir = MOVE_DIR.SOUTH;
		}
		else if(dir == MOVE_DIR.SOUTH)
		{
			dir = MOVE_DIR.NOTH;
		}
	}
}
