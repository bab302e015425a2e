/*
 * Tests 2D collisions for the Ball tag; a match runs no code.
 */
using UnityEngine;

public class ToolBrickHit : MonoBehaviour
{
	public Brick brick;

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag == "Ball")
		{
		}
	}

}
