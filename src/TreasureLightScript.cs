/*
 * A light the player can eat. On contact it plays a sound, sets the player's Eating animation, and
 * gives the player _timeLight through SetTimeLight and Lighten. It also hides its own light and
 * last sprite and, if _countGhost is set, lowers the ghost counter. FixedUpdate brings it back
 * after 10 s when _canRespawn allows.
 */
using UnityEngine;

public class TreasureLightScript : MonoBehaviour
{
	public float _timeLight;
	private bool _respawn = false;
	private float _timeChangeRespawn = 0;
	private float _timeRespawn = 10;
	public bool _countGhost =false;
	public bool _canRespawn = true;

	private void FixedUpdate()
	{
		if (_canRespawn && _respawn)
		{
			_timeChangeRespawn += Time.fixedDeltaTime;
			// Timed with fixedDeltaTime steps. The light is restored once the total passes 10 s,
			// with intensity reset to 8.
			if (_timeChangeRespawn > _timeRespawn)
			{
				_respawn = false;
				_timeChangeRespawn = 0;
				GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].
					GetComponent<SpriteRenderer>().enabled = true;
				GetComponent<Light>().intensity = 8;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// While _respawn is set the light can't be eaten again. With _canRespawn false it stays
		// set, so the light is eaten only once.
		if (other.tag == "Player" && other.isTrigger && !_respawn)
		{
			SoundScript.instance.PlaySound("eatGhost", 1, 0,true,0);
			other.GetComponent<CharacterControllerScript>().anim.SetBool("Eating", true);
			GetComponent<Light>().intensity = 0;
			GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].
					GetComponent<SpriteRenderer>().enabled = false;
			_respawn = true;
			_timeChangeRespawn = 0;

			other.GetComponent<CharacterControllerScript>().SetTimeLight(_timeLight);
			other.GetComponent<CharacterControllerScript>().Lighten();
			if (_countGhost)
			{
				GameObject.Find("CountGhostController").GetComponent<CountGhostController>().DecreaseGhosts();
			}

		}
	}
}
