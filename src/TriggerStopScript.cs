/*
 * Stops characters and enemies that enter this trigger. For the trigger collider of the player or
 * "Vilbel", enter and stay remove movement and control. This goes through
 * CharacterControllerScript, or through CharacterSecondScript while GameController.flashback is
 * set. On exit, movement comes back, and control too unless _block is set. Enemies with one of the
 * listed tags are made immobile or flipped by Stop. With _restart, Hoop, Rouxbot and Cythotek
 * enemies are sent back the other way by the Restart coroutines. _oneshot and _autodestroy destroy
 * the whole object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerStopScript : MonoBehaviour {

	/// <summary>
	/// A null _cible accepts any collider. On enter, an object named _cibleName also matches, but
	/// OnTriggerStay2D only matches _cible itself.
	/// </summary>
	public GameObject _cible;
	public string _cibleName = string.Empty;
	/// <summary>
	/// Destroys this object 0.2 s after a player match, or at once once Stop has handled an enemy.
	/// </summary>
	public bool _oneshot;
	/// <summary>
	/// Makes Stop start a Restart coroutine for Hoop, Rouxbot and Cythotek enemies, sending them
	/// back in the reverse direction.
	/// </summary>
	public bool _restart;
	/// <summary>
	/// Skips the per-step stop in OnTriggerStay2D and the release in OnTriggerExit2D, so a player
	/// stopped on entry stays stopped after leaving.
	/// </summary>
	public bool _options;
	/// <summary>
	/// Makes StopChara turn the player around, makes Stop flip enemies instead of halting them, and
	/// skips the Depart reset for other tags on enter.
	/// </summary>
	public bool _flip;
	/// <summary>
	/// On exit, the player's movement comes back but controlOK stays false.
	/// </summary>
	public bool _block;
	/// <summary>
	/// When set, OnTriggerStay2D ignores a match on _cible and handles only the null-_cible case.
	/// </summary>
	public bool _babidabouwi;
	/// <summary>
	/// Start schedules DestroyCollider(_timeDestroy, true): after 2.0 s by default, it gives
	/// control back to "vridniX" and destroys this object.
	/// </summary>
	public bool _autodestroy;
	public float _timeDestroy = 2.0f;
	/// <summary>
	/// Prevents StopChara on enter and stay outside flashback; _oneshot destruction still happens.
	/// </summary>
	public bool _finale;

	// Use this for initialization
	void Start () {
	
		if(_autodestroy)
		{
			StartCoroutine(DestroyCollider(_timeDestroy, true));
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (_cible == null || _cible == other.gameObject || other.gameObject.name == (_cibleName))
		{
			if (other.tag == "Player" || other.name == "Vilbel")
			{
				if (other.isTrigger == true)
				{
					// The flashback flag decides which controller script drives the character. The
					// flashback path ignores backdash and _finale.
					if (Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().flashback == false)
					{
						// A backdashing player passes through without being stopped.
						if(other.GetComponent<CharacterControllerScript>().GetBackdash() == false && _finale == false)
						{
							StopChara(other);
						}
					}
					else
					{
						other.GetComponent<CharacterSecondScript>().SetImmobile(true);
						other.GetComponent<CharacterSecondScript>().controlOK = false;
						other.GetComponent<CharacterSecondScript>().StopRun();
						
						other.GetComponent<CharacterSecondScript>().setIsGone(false);
					}
					
					if(_oneshot == true)
					{
						// destroy is false here, so DestroyCollider removes this object without
						// handing control back.
						StartCoroutine(DestroyCollider(0.2f));
					}
				}
			}
			// For any tag outside this list, when _flip is off, Depart is set false on the
			// Animator of the last Transform under the collider's parent. This requires the
			// collider to have a parent.
			if (_flip == false && other.tag != "Player" &&
				other.tag != "Moving" && other.tag != "Grille" &&
				other.tag != "Walls" && other.tag != "Untagged" && other.tag != "Caisse")
			{
				other.transform.parent.gameObject.GetComponentsInChildren<Transform>()[other.transform.parent.gameObject.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("Depart", false);
			}
			// Enemy tags and the "Brain" name go to Stop, which destroys this object at once when
			// _oneshot is set.
			if (other.tag == "Hoop" || other.tag == "Rouxbot" || other.tag == "Megamolon" || other.tag == "Cythotek" || other.tag == "Babidabouwi" || other.name == "Brain")
			{
				Stop(other);
			}
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		// Unlike enter, there is no _cibleName or "Vilbel" match. Because this runs every physics
		// step while overlapping, StopChara is applied again each step.
		if (_cible == null || (_cible == other.gameObject && _babidabouwi == false))
		{
			if (other.tag == "Player")
			{
				if (other.isTrigger == true)
				{
					if (Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().flashback == false)
					{
						if(other.GetComponent<CharacterControllerScript>().GetBackdash() == false && _options == false && _finale == false)
						{
							StopChara(other);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets Depart false and calls CeilJump(false) if the player is attached. It then sets the
	/// player immobile, clears controlOK and calls StopRun; Flip is called only when _flip is set.
	/// </summary>
	void StopChara(Collider2D other)
	{
		other.GetComponent<CharacterControllerScript>().anim.SetBool("Depart", false);
		if(other.GetComponent<CharacterControllerScript>().GetIsAttach() == true)
		{
			other.GetComponent<CharacterControllerScript>().CeilJump(false);
		}

		other.GetComponent<CharacterControllerScript>().SetImmobile(true);
		other.GetComponent<CharacterControllerScript>().controlOK = false;
		other.GetComponent<CharacterControllerScript>().StopRun();

		if(_flip==true)
		{
			other.GetComponent<CharacterControllerScript>().Flip();
		}
	}

	/// <summary>
	/// Waits timeWait seconds. With destroy true it first sets controlOK true on the "vridniX"
	/// controller. It then destroys the whole GameObject, collider included, not just this
	/// component.
	/// </summary>
	IEnumerator DestroyCollider(float timeWait = 0.2f, bool destroy = false)
	{
		yield return new WaitForSeconds(timeWait);
		if(destroy == true)
		{
			GameObject.Find ("vridniX").GetComponent<CharacterControllerScript>().controlOK = true;
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// The Hoop, Megamolon, Cythotek and Rouxbot scripts are looked up on the collider's parent.
	/// Babidabouwi and Brain are handled on the collider's own object.
	/// </summary>
	void Stop(Collider2D other)
	{
		if(other.tag=="Hoop")
		{
			if(_flip==true)
			{
				other.transform.parent.GetComponent<HoopScript>().Flip(false);
			}
			else
			{
				int sensHoop;
				float WorkerSpeed;
				// sens and maxSpeed are captured at the moment of the stop and passed to
				// RestartHoop, which reverses sens.
				sensHoop = other.transform.parent.gameObject.GetComponent<HoopScript>().sens;
				WorkerSpeed = other.transform.parent.gameObject.GetComponent<HoopScript>().maxSpeed;
				other.transform.parent.gameObject.GetComponent<HoopScript>().setImmobile(true);

				if (_restart == true)
				{
					StartCoroutine(RestartHoop(other.transform.parent.gameObject, sensHoop, WorkerSpeed));
				}
			}
		}
		if(other.tag=="Megamolon")
		{
			if(_flip==true)
			{
				other.transform.parent.GetComponent<MegamolonScript>().Flip(false);
			}
			else
			{
				other.transform.parent.gameObject.GetComponent<MegamolonScript>().setImmobile(true);			
			}
		}
		if(other.tag=="Cythotek")
		{
			if(_flip==true)
			{
				other.transform.parent.GetComponent<GardeMobile>().Flip(false);
			}
			else
			{
				int sensGarde;
				float GardeSpeed;
				sensGarde = other.transform.parent.gameObject.GetComponent<GardeMobile>().sens;
				GardeSpeed = other.transform.parent.gameObject.GetComponent<GardeMobile>().maxSpeed;
				other.transform.parent.gameObject.GetComponent<GardeMobile>().setImmobile(true);

				if (_restart == true)
				{
					StartCoroutine(RestartCythotek(other.transform.parent.gameObject, sensGarde, GardeSpeed));
				}
			}
		}
		if (other.tag == "Babidabouwi")
		{
			other.GetComponent<BabidabouwiScript>().setImmobile(true);
			other.GetComponent<BabidabouwiScript>().StopRun();
			other.GetComponentsInChildren<Transform>()[other.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("Depart", false);
			if(_flip == true)
			{
				other.transform.GetComponent<BabidabouwiScript>().Flip(false);
			}
		}
		if (other.tag == "Rouxbot")
		{
			if(_flip==true)
			{
				other.transform.parent.GetComponent<RouxbotScript>().Flip(false);
			}
			else
			{
				int RoxboSens;
				float RouxbotSpeed;
				RoxboSens = other.transform.parent.gameObject.GetComponent<RouxbotScript>().sens;
				RouxbotSpeed = other.transform.parent.gameObject.GetComponent<RouxbotScript>().maxSpeed;
				other.transform.parent.gameObject.GetComponent<RouxbotScript>().setImmobile(true);

				if (_restart == true)
				{
					StartCoroutine(RestartRouxbot(other.transform.parent.gameObject, RoxboSens, RouxbotSpeed));
				}
			}
		}
		if(other.name=="Brain")
		{
			other.GetComponent<BossBrain>()._moveOK = false;
			SoundScript.instance.StopSound("earthshakeLoop");
		}
		// Unlike the player path, _oneshot destroys the object here with no delay.
		if (_oneshot==true)
        {
            Destroy(this.gameObject);
        }
		
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag=="Player" && _options==false)
		{
			if(Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().flashback == false){
				// The null check is made only on the non-flashback path.
				if (other.GetComponent<CharacterControllerScript>() != null)
				{
					other.GetComponent<CharacterControllerScript>().SetImmobile(false);
					if(_block==false)
					{
						other.GetComponent<CharacterControllerScript>().controlOK = true;
					}
				}
			}
			else
			{
				other.GetComponent<CharacterSecondScript>().SetImmobile(false);
				if(_block==false)
				{
					other.GetComponent<CharacterSecondScript>().controlOK = true;
				}
			}
		}
	}

	/// <summary>
	/// After 0.5 s, if the Hoop is still immobile, it clears that flag, sets Depart true and moves
	/// it with -sens at the captured speed. After another 0.05 s it calls Flip(true) if
	/// localScale.x disagrees with the new direction. For example, sens 1 gives -sens -1, and a
	/// scale x of 1 then flips. The flip check runs even when the Hoop was no longer immobile.
	/// </summary>
	IEnumerator RestartHoop(GameObject cible, int sens, float speed)
	{
		yield return new WaitForSeconds(0.5f);
		if (cible.GetComponent<HoopScript>().getImmobile() == true)
		{
			cible.GetComponent<HoopScript>().setImmobile(false);
			cible.GetComponent<HoopScript>().anim.SetBool("Depart", true);
			cible.GetComponent<HoopScript>().Move(-sens, speed);
		}
		yield return new WaitForSeconds(0.05f);
		if ((-sens == -1 && cible.transform.localScale.x == 1)||(-sens == 1 && cible.transform.localScale.x == -1))
		{
			cible.GetComponent<HoopScript>().Flip(true);
		}
		
	}

	/// <summary>
	/// Works like RestartHoop, for a Rouxbot.
	/// </summary>
	IEnumerator RestartRouxbot(GameObject cible, int sens, float speed)
	{
		yield return new WaitForSeconds(0.5f);
		if (cible.GetComponent<RouxbotScript>().getImmobile() == true)
		{
			cible.GetComponent<RouxbotScript>().setImmobile(false);
			cible.GetComponent<RouxbotScript>().anim.SetBool("Depart", true);
			cible.GetComponent<RouxbotScript>().Move(-sens, speed);
		}
		yield return new WaitForSeconds(0.05f);
		if ((-sens == -1 && cible.transform.localScale.x == 1)||(-sens == 1 && cible.transform.localScale.x == -1))
		{
			cible.GetComponent<RouxbotScript>().Flip(true);
		}
	}

	/// <summary>
	/// Waits 1 s. While GetIsShooting is true, it starts a new copy of itself on this component
	/// instead of restarting, so it retries every second until shooting stops. Otherwise it
	/// restarts and flips the enemy like RestartHoop.
	/// </summary>
	IEnumerator RestartCythotek(GameObject cible, int sens, float speed)
	{
		yield return new WaitForSeconds(1.0f);
		if (cible.GetComponent<GardeMobile>().GetIsShooting() == false)
		{
			if (cible.GetComponent<GardeMobile>().getImmobile() == true)
			{
				cible.GetComponent<GardeMobile>().setImmobile(false);
				cible.GetComponent<GardeMobile>().anim.SetBool("Depart", true);
				cible.GetComponent<GardeMobile>().Move(-sens, speed);
			}
			yield return new WaitForSeconds(0.05f);
			if ((-sens == -1 && cible.transform.localScale.x == 1) || (-sens == 1 && cible.transform.localScale.x == -1))
			{
				cible.GetComponent<GardeMobile>().Flip(true);
			}
		}
		else
		{
			StartCoroutine(RestartCythotek(cible, sens, speed));
		}
	}

	IEnumerator StopIt(GameObject other)
	{
		yield return new WaitForSeconds(0.2f);
		if (other.GetComponent<CharacterControllerScript>().GetIsAttach() == true)
		{
			other.GetComponent<CharacterControllerScript>().CeilJump(false);
		}
	}
}
