using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage editor's shared state: the selected tool, the settings new bricks take, and the
/// balls and bricks on the board. A plain class, so it lives for the whole run.
/// </summary>
public class ToolInstance
{
	static ToolInstance _instance;

	// -1 none, 0..9 a brick or black-hole tool (3 black hole), 100 trace, 200 clear the trace.
	public int targetNumber = -1;
	public int targetSizeNumber;
	public int blackHoleID;
	public int targetHp;
	public int targetMoveDir;
	public float targetMoveSpeed;
	public int targetRotateDir;
	public float targetRotateSpeed;
	public float angle;
	public int bricktype;
	public float[] ballangle = new float[3];
	// One-based index of the ball the trace starts from.
	public int ballrayselect = 1;
	public List<GameObject> balls = new List<GameObject>();
	public List<GameObject> bricks = new List<GameObject>();
	// Balls written by the save, 1..3.
	public int saveball = 1;
	public string stageStr = string.Empty;

	public static ToolInstance Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new ToolInstance();
			}
			return _instance;
		}
	}
}
