/*
 * Turns a mouse swipe into one throw of a basketball and hands off to the next ball after a score
 * or a miss. Start holds the ball still without gravity and skins it from settings_Balls. Update
 * records press and release positions, scales the swipe by screen size and, for upward swipes
 * only, sets a velocity picked by MainMenu.curLevel and BasketBallShootout.curPosition. A
 * score-trigger hit or a Base landing then runs NewBall once, guarded by isScored, which spawns a
 * replacement while balls remain and destroys this one.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour {
	
	public GameObject Ball ;
	/// <summary>
	/// Cleared after one accepted throw, so each ball can be thrown only once.
	/// </summary>
	public bool canThrow;
	/// <summary>
	/// Set by whichever of scoring or landing happens first, so NewBall starts only once per ball.
	/// </summary>
	public bool isScored;
	private Vector3 downPos;
	private Vector3 upPos;
	public Texture2D[] settings_Balls;

	// Use this for initialization
	void Start () 
	{
		canThrow = true;
		isScored = false;
		// Keeps the ball hanging at its spawn point until a throw turns gravity on.
		rigidbody.useGravity = false;
		// MainMenu.curruntBall must be a valid index into settings_Balls, or Start throws.
		gameObject.renderer.material.mainTexture=settings_Balls[MainMenu.curruntBall];
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(BasketBallShootout.isPause)
		{
			return;
		}
		if (canThrow)
		{
			if(Input.GetMouseButtonDown(0) && !BasketBallShootout.isPause)
			{
				downPos = Input.mousePosition;
			}
			if(Input.GetMouseButtonUp(0) && !BasketBallShootout.isPause)
			{
				upPos = Input.mousePosition;
				// Swipe length as a fraction of the screen, e.g. a 300 px rise on a 1000 px-high
				// screen gives y = 0.3.
				float y = (upPos.y - downPos.y)/Screen.height;
				float x = (upPos.x - downPos.x)/Screen.width;
				// A downward or flat swipe is ignored and leaves canThrow true, so the player can
				// swipe again.
				if(upPos.y - downPos.y > 0)
				{  
					rigidbody.useGravity = true;
					
					if(MainMenu.curLevel == "Level1")
					{
						// Swipes inside the band use a fixed forward speed; e.g. y = 0.3 from
						// close gives forward 7.4 and, with x = 0.1, sideways 2.0.
						if (y < 0.6f && y > 0.2f)
						{
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f);
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f );
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f );
							}
						}
						else
						{
							// Outside the band forward speed scales with 2y, e.g. y = 0.8 gives
							// 7.4 × 1.6 = 11.84 from close.
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f * (y*2));
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f  * (y*2)) ;
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f * (y*2));
							}
						}
					}
					else if(MainMenu.curLevel == "Level2")
					{
						if (y < 0.55f && y > 0.4f )
						{
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f);
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f );
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f );
							}
						}
						else
						{
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f * (y*2));
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f  * (y*2)) ;
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f * (y*2));
							}
						}
					}
					else
					{
						if (y < 0.5f && y > 0.4f )
						{
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f);
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f );
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f );
							}
						}
						else
						{
							if(BasketBallShootout.curPosition == 0)
							{
								//close
								rigidbody.velocity = transform.TransformDirection(x*20.0f, 12.0f ,7.4f * (y*2));
							}
							else if(BasketBallShootout.curPosition == 1)
							{
								//left
								rigidbody.velocity = transform.TransformDirection(x*15+5.05f, 13.0f ,7.8f  * (y*2)) ;
							}
							else if(BasketBallShootout.curPosition == 2)
							{
								//right
								rigidbody.velocity = transform.TransformDirection(x*15-5.05f, 13.0f ,7.8f * (y*2));
							}
						}
					}
					// Reached even if curPosition is not 0, 1 or 2, in which case gravity is on
					// but no velocity was set.
					canThrow = false;
				}
			}
			
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "ScoreTrigger" && isScored == false)
		{
			// Adds 10 points and counts the shot before the replacement is scheduled.
			BasketBallShootout.playerScore+=10;
			isScored = true;
			BasketBallShootout.noBallShoot++;
			StartCoroutine("NewBall", 1.1f);
		}
	}
	void OnCollisionEnter(Collision col)
	{
		
		if(col.gameObject.tag == "HoopBody")
		{
			if ( PlayerPrefs.GetInt("sound") != 0)
				audio.Play();
		}
		if (col.gameObject.tag == "Base")
		{
			if ( PlayerPrefs.GetInt("sound") != 0)
			audio.Play();
			// A ball that already scored through the trigger and later lands does not schedule a
			// second replacement.
			if (!isScored)
			{
				isScored = true;
				StartCoroutine("NewBall", 0.1f);
			}
		}
		
	}
	
	IEnumerator NewBall(float waitToInstantiate)
	{
		GameObject.Find("StartPosition01").SendMessage("setNewDirection");
		yield return new WaitForSeconds(waitToInstantiate);
		// The remaining ball count drops before the check, so no new ball spawns once it reaches
		// zero.
		BasketBallShootout.levelBall--;
		if(BasketBallShootout.levelBall > 0)
			Instantiate(Ball, BasketBallShootout.startBallPosition, Quaternion.identity);
		// The thrown ball stays in the scene three more seconds before removal.
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
	}
}
