/*
 * Resolves what happens when a ball or a wall touches a brick, through a trigger handler and a
 * collision handler that share most steps. A wall contact reverses the brick and its shadow, which
 * is found in GameInstanse.Instance.shadowList by getShadowNum. A ball contact either wears down
 * hit points, breaks the brick on a colour match, applies a special effect for colours 4 to 10, or
 * ends the game. A break hides the brick and its shadow, lowers both counters and raises
 * OnBrickHit. When brickCount reaches zero it also raises OnGameClear and stops the ball.
 */
using UnityEngine;

public class BrickHit : MonoBehaviour {

	public Brick brick;
	private Brick tempbrick;

	/// <summary>
	/// Lookup table indexed by a brick's current colour: it swaps 0 with 1 and 4 with 5, and leaves
	/// 2, 3 and 6 to 10 unchanged.
	/// </summary>
	int[] swappedColors = {1,0,2,3,5,4,6,7,8,9,10};
	/// <summary>
	/// The trigger version has no game-state guard and no hit points. A match means the ball colour
	/// is four below the brick colour, e.g. ball 1 breaks brick 5.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		
		//if wall collision
		//move brick space.
		if(col.gameObject.CompareTag("Wall"))
		{
			brick.GetComponent<BrickMove>().HitMove();
			// The shadow is reversed too, so it keeps following the brick's motion.
			GameInstanse.Instance.shadowList[brick.gameObject.GetComponent<Brick>().getShadowNum()].GetComponent<BrickMove>().HitMove();
		}

		if(col.gameObject.CompareTag("Ball"))
		{

			Ball ball = col.gameObject.GetComponent<Ball>();
			BallManager.Manager.onhide();
			if(ball.color == brick.color - 4)
			{
				brick.particleinit();
				brick.gameObject.SetActive(false);
				GameInstanse.Instance.shadowList[brick.gameObject.GetComponent<Brick>().getShadowNum()].SetActive(false);
				// Both counters fall together, but only brickCount decides when the level is
				// cleared.
				GameInstanse.Instance.shadowBrickCount--;
				GameInstanse.Instance.brickCount--;
				SoundManager.Manager.SetBallSound(0);
				
				
				EventManager.Manager.OnBrickHit(brick.gameObject);
				if(GameInstanse.Instance.brickCount == 0)
				{
					EventManager.Manager.OnGameClear();
					
					// SendMessage calls StopBall on any component of the ball's object.
					col.gameObject.SendMessage("StopBall");
				}
			}

			else if(ball.color != brick.color -4)
			{
				SoundManager.Manager.SetBallSound(2);
				GameInstanse.Instance.gameovercolor = brick.color;
				
				EventManager.Manager.OnGameOver(ball.gameObject);
			}
		}

	}

	/// <summary>
	/// The collision version, used for solid bricks, does nothing unless the game is in
	/// GAME_PLAYING.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		
		if(GameInstanse.Instance.state != GAME_STATE.GAME_PLAYING)
		{
			return;
		}

		//if wall collision
		//move brick space.
		if(col.gameObject.CompareTag("Wall"))
		{
			GetComponent<BrickMove>().HitMove();
			GameInstanse.Instance.shadowList[brick.gameObject.GetComponent<Brick>().getShadowNum()].GetComponent<BrickMove>().HitMove();
		}
		
		if(col.gameObject.CompareTag("Ball"))
		{
			
			Ball ball = col.gameObject.GetComponent<Ball>();
			BallManager.Manager.onhide();

			// While hp is above zero, a hit only lowers HP by the ball's power. Colour is checked
			// only once hp is zero or below.
			if(brick.hp > 0)
			{
				brick.HP -= ball.power; 
				SoundManager.Manager.SetBallSound(1);
			}
			else if(ball.color == brick.color)
			{

				/////Destory for achivement

				if(GameInstanse.Instance.isTutorial)
				{
					// These counters and the achievement reports only advance when isTutorial is
					// set.
					GameInstanse.Instance.alldestorybrick++;
					GameInstanse.Instance.DestoryGiftCont++;
					GameInstanse.Instance.destoryblockcount++;
					if(GameInstanse.Instance.isplayservice)
					{
						// Each achievement is reported only when the total lands exactly on a
						// threshold, e.g. the 100th break, so each one fires once as the count
						// climbs.
						switch(GameInstanse.Instance.alldestorybrick)
						{
						case 100 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D100);
							break;
						case 500 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D500);
							break;
						case 1000 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D1000);
							break;
						case 1500 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D1500);
							break;
						case 3000 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D3000);
							break;
						case 5000 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D5000);
							break;
						case 10000 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D10000);
							break;
						case 100000 : Plugins.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.D100000);
							break;
						default : break;
						}
					}
					UIManager.manager.topMenuWindow.setdestory(GameInstanse.Instance.alldestorybrick);
				}


				if(SoundManager.Manager != null)
				{
					SoundManager.Manager.SetBallSound(0);
				}
				
						brick.particleinit();
						
						brick.gameObject.SetActive(false);
						GameInstanse.Instance.shadowList[brick.gameObject.GetComponent<Brick>().getShadowNum()].SetActive(false);
						GameInstanse.Instance.shadowBrickCount--;
						GameInstanse.Instance.brickCount--;
						EventManager.Manager.OnBrickHit(brick.gameObject);
						if(GameInstanse.Instance.brickCount == 0)
						{
							EventManager.Manager.OnGameClear();
							// Only this path adds to clearcount; the trigger path and the
							// special-brick path do not.
							GameInstanse.Instance.clearcount++;
							col.gameObject.SendMessage("StopBall");
						}
			}

			else if(brick.color == (int)BRICK_COLOR.BRICK_WHITE)
			{
				// A white brick that the ball does not match only plays a sound and survives.
				SoundManager.Manager.SetBallSound(1);
			}
			
			//stop ball and return gamemanager
			else if(brick.color >= 4 && brick.color <=10)
			{
				// This branch is reached only when the colours differ, so a matching ball breaks a
				// special brick without its effect. Colours 4, 5 and 10 add nothing beyond the
				// break.
				switch(brick.color)
				{
				case 5 : break;
				case 6 : ball.GetComponent<BallMoveA>().SetSpeedup(); // speedball
					break;
				case 7 : BallManager.Manager.hide();
					break;
				// Recolours every non-null brick through swappedColors, then refreshes its look
				// and size.
				case 8 : for(int i = 0; i < GameInstanse.Instance.brickList.Count; i++)
					{
						if(GameInstanse.Instance.brickList[i] != null)
						{
							tempbrick = GameInstanse.Instance.brickList[i].GetComponent<Brick>();
							
							// Every brick in brickList is recoloured through swappedColors, so a
							// colour above 10 would index past the table.
							tempbrick.color = swappedColors[tempbrick.color];
							
							tempbrick.ColorChange();
							tempbrick.SizeChange();
						}
					}
					break;
				case 9 : ball.GetComponent<BallMoveA>().SetSpeeddown();
					break;
				case 10 : break;
				}
				brick.gameObject.SetActive(false);
				GameInstanse.Instance.shadowList[brick.gameObject.GetComponent<Brick>().getShadowNum()].SetActive(false);
				GameInstanse.Instance.shadowBrickCount--;
				GameInstanse.Instance.brickCount--;
				EventManager.Manager.OnBrickHit(brick.gameObject);
				if(GameInstanse.Instance.brickCount == 0)
				{
					EventManager.Manager.OnGameClear();
					col.gameObject.SendMessage("StopBall");
				}
			}
			else
			{
				if(SoundManager.Manager != null)
				{
					SoundManager.Manager.SetBallSound(2);
				}
				// Any other colour mismatch ends the game and records the brick colour that caused
				// it.
				GameInstanse.Instance.gameovercolor = brick.color;
				
				EventManager.Manager.OnGameOver(ball.gameObject);
			}
		}
		
	}
}
