/*
 * Turns the object about its z axis at rotateSpeed degrees per second. rotateDir 1 raises the
 * angle and 2 lowers it; any other value leaves the object still.
 */
using UnityEngine;

public class BrickRotate : MonoBehaviour {

	public float angle;
	public int rotateDir; // 1 = left 2 = right
	public float rotateSpeed;
	// Use this for initialization
	void Start () {
		Initialization ();
	}
	
	// Update is called once per frame
	void Update () {
		if(rotateDir != 0)
		{
			Rotate ();
		}
	}
	
	public void Initialization()
	{
		angle = 0f;
	}
	
	void Rotate() // 부메랑블럭 회전
	{
		if(rotateDir == 1)
		{
			angle += Time.deltaTime * rotateSpeed;
			// Resetting at a full turn keeps the angle small without changing the orientation.
			if(angle >= 360f)
			{
				angle = 0f;
			}
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
		else if(rotateDir == 2)
		{
			angle -= Time.deltaTime * rotateSpeed;
			if(angle <= -360f)
			{
				angle = 0f;
			}
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
	}
}
