/*
 * Credits brick: a ball of the same colour disables it and raises a brick hit, and any other
 * colour raises game over.
 */
using UnityEngine;

public class CreditBrick : MonoBehaviour {
	
	public int color;
	void OnCollisionEnter(Collision col)
	{
		Ball obj = col.gameObject.GetComponent<Ball>();
		if(obj.color == color)
		{
			EventManager.Manager.OnBrickHit(gameObject);
			gameObject.SetActive(false);
		}
		else
		{
			EventManager.Manager.OnGameOver(gameObject);
		}
	}
	
}
