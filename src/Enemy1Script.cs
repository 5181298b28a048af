/*
 * Drives a patrolling enemy: Update sets its horizontal velocity from whether it stands on ground
 * or on another enemy, tracks where the character is relative to it, and turns it around at ledges
 * and walls. FixedUpdate tilts it briefly after two seconds of near stillness, and setImmobile
 * applies a freeze after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1Script : EnemyScript
{
	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;

	private Vector2 vect;

	private bool grounded;
	private bool enemyBelow;
	public bool below;
	public bool belowCeiling;
	
	private float timeElapsed;

	/** distingue tous les obj sur lesquels eron peut marcher. */
	public LayerMask whatIsWall;
	public LayerMask whatIsGround;
	public LayerMask whatIsEnemy;

	public Transform groundCheck;

	private GameObject hat;

	public bool catapulted;
	public bool justCatapulted;

	private bool immobile;

	private bool wasOnTop;

	private float maxSpeed2;

	void Start () 
	{
		// A sens of 0 picks a side at random: Random.Range with int bounds excludes the upper
		// bound, so 0 and 1 each occur; a preset -1 only needs the flip.
		if(sens == 0)
		{
			if(Random.Range(0, 2) == 1)
			{
				sens = -1;
				Flip(true);
			}

			else
			{
				sens = 1;
			}	
		}

		else if(sens == -1)
			Flip(true);

		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();

		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();

		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		immobile = false;

		catapulted = false;
		timeElapsed = 0;

		justCatapulted = false;
		belowCeiling = false;

		enemyBelow = false;

		// Speed used while standing on another enemy, two units faster than normal.
		maxSpeed2 = maxSpeed + 2f;

		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	void Update()
	{
		// Velocity is zeroed every frame while a rotation is under way.
		if(GameController.rotationNow)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		}

		else
		{
			//si déplacement eron par lui même, pas dans l'air et pas d'autres ennemis en dessous.
			if((grounded || enemyBelow) && !justCatapulted)
			{
				//conditions de déplacement/flip. pas de catapultation ni de changement de tour
				if(!immobile)
				{
					if(grounded)
					{
						// After riding on another enemy and landing back on ground, the enemy
						// turns around once.
						if(wasOnTop)
						{
							Flip(false);
							wasOnTop = false;
						}

						GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
					}


					if(enemyBelow)
					{
						wasOnTop = true;
						GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
					}

					catapulted = false;
				}
			}

			else if(!catapulted && !justCatapulted)
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}

		//vérifie si il est en dessous
		if(character != null && !charaScript.getIsEnded())
		{
			// below needs the character's pivot lower than this enemy's top edge; belowCeiling
			// needs it lower than the bottom edge and also ceiled.
			if(character.transform.position.y < transform.position.y + GetComponent<Renderer>().bounds.size.y/2)
				below = true;
			else
				below = false;

			if(character.transform.position.y < transform.position.y - (GetComponent<Renderer>().bounds.size.y / 2) && charaScript.getIsCeiled())
				belowCeiling = true;
			else
				belowCeiling = false;
		}

		//ground ou ennmy en dessous????
		grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);

		// Same small circle just above groundCheck as the ground test, differing only in layer
		// mask; both results are read on the next Update.
		enemyBelow = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);

		//vecteur pour raycast de vérif 
		hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x/2.5f*sens, transform.position.y - GetComponent<Renderer>().bounds.size.y/2.5f), /*direction*/new Vector2(GetComponent<Renderer>().bounds.size.x/8*sens,-GetComponent<Renderer>().bounds.size.y/5), /*length*/0.13f, whatIsGround);
		// hit looks forward and down from the lower front for floor; the two wall rays look
		// straight ahead from the upper and lower front.
		hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x/2.5f*sens, transform.position.y + GetComponent<Renderer>().bounds.size.y/4), /*direction*/new Vector2(GetComponent<Renderer>().bounds.size.x/2*sens, 0), /*length*/0.08f, whatIsWall);
		hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x/2.5f*sens, transform.position.y - GetComponent<Renderer>().bounds.size.y/4), /*direction*/new Vector2(GetComponent<Renderer>().bounds.size.x/2*sens, 0), /*length*/0.08f, whatIsWall);

		// Turn around when floor ends ahead or a wall is in front, but only if grounded, mobile,
		// not catapulted, no rotation runs and no enemy is underneath.
		if(!hit || hitWall1 || hitWall2)
		{
			if(grounded)
			{
				if(!immobile)
				{
					if(!catapulted) 
					{
						if(!immobile)	//normalement double check inutile
						{
							if(!GameController.rotationNow)
							{
								if(!enemyBelow)
									Flip(false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Both velocity components within ±0.5 count as still; the timer is reset only by the tilt
	/// below or by setImmobile.
	/// </summary>
	private void FixedUpdate()
	{
		//timer quand immobile
		if(GetComponent<Rigidbody2D>().velocity.x < 0.5 && GetComponent<Rigidbody2D>().velocity.x > -0.5
		   && GetComponent<Rigidbody2D>().velocity.y < 0.5 && GetComponent<Rigidbody2D>().velocity.y > -0.5)
		{
			timeElapsed += Time.deltaTime;
		}

		if(timeElapsed > 2.0f)
		{
			// The 45-degree tilt is undone by the coroutine 0.02 seconds later.
			transform.Rotate(new Vector3(0,0,45));
			StartCoroutine(PutBackStraight());
			Flip(false);
			timeElapsed = 0;
		}
	}

	IEnumerator PutBackStraight()
	{
		yield return new WaitForSeconds(0.02f);
		transform.Rotate(new Vector3(0,0,-45));
	}

	public bool getImmobile()
	{
		return immobile;
	}

	public void setImmobile(bool value)
	{
		// The flag changes after 0.1 seconds while the stillness timer resets at once, so
		// getImmobile returns the old value in between.
		StartCoroutine(GoImmobile(value));
		timeElapsed = 0;
	}

	private IEnumerator GoImmobile(bool value)
	{
		yield return new WaitForSeconds(0.1f);
		immobile = value;
	}
}
