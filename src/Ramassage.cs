/*
 * Lets the player collider vridniX pick this object up and carry it. On pickup the object is
 * parented to _cibleRamassage, its gravity and velocity are zeroed, and some of its colliders are
 * disabled. Update then keeps it pinned to the carry point and sets its Caught animation during a
 * 0.2 s window. CooldownRelease, started here when _timeEscape is nonzero or from PrisonZone, puts
 * it back under _cibleBase and sends it toward _targetEnd through ActionMoveCamera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class Ramassage : MonoBehaviour
{
	public GameObject _cibleBase;
	public GameObject _cibleRamassage;
	public GameObject _body;
	public GameObject _startCS;

	public float _timeEscape;
	/// <summary>
	/// Type 0 is handled as a stagiaire, with StagiaireScript and body colliders off. Any other
	/// value launches its SpidiScript and may activate _startCS.
	/// </summary>
	public int _type;
	public Vector3 _targetEnd;
	private bool _isPicked = false;
	/// <summary>
	/// True for 0.2 s after pickup. Update sets the Caught animation only inside this window.
	/// </summary>
	private bool _justPicked = false;
	public bool _changeAnim = true;
	/// <summary>
	/// Cleared on the first pickup. Nothing in this class sets it back, so each object is picked at
	/// most once.
	/// </summary>
	private bool _canPick = true;
    void Start()
    {

    }

    void Update()
    {
		if(_isPicked)
		{
			// Re-pins the object to the carry point every frame while held.
			transform.localPosition = new Vector3(0,0,0);

			if(_justPicked)
			{
				if (_changeAnim)
				{

					GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].
						GetComponent<Animator>().SetBool("Caught", true);
					if (_type != 0)
					{
						GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("Reversed", true);
					}
				}
			}
			
		}
    }

    private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.isTrigger)
		{
			if(other.name == "vridniX")
			{
				if(_canPick)
				{
					// The player must be neither carrying something nor ended. SetIsPicking(true)
					// then blocks other pickups until PrisonZone clears it.
					if (!other.GetComponent<CharacterControllerScript>().GetIsPicking() && !other.GetComponent<CharacterControllerScript>().getIsEnded())
					{
						other.GetComponent<CharacterControllerScript>().SetIsPicking(true);
						if (_type == 0)
						{
							SoundScript.instance.PlaySound("ramassage", 0.5f, 0, false, 0);
							GetComponent<StagiaireScript>().SetPickedUp(true);
							foreach (Collider2D c in _body.GetComponents<Collider2D>())
							{
								c.enabled = false;
							}
						}
						else
						{
							GetComponent<SpidiScript>().Launch(false);
							if (_startCS != null)
							{
								_startCS.SetActive(true);
							}
						}
						_isPicked = true;
						_canPick = false;
						GetComponent<Rigidbody2D>().gravityScale = 0;
						foreach (Collider2D c in GetComponents<Collider2D>())
						{
							// && binds tighter than ||. Type 0 disables every collider, type 1
							// only the non-trigger ones, and any other type none.
							if (_type == 0 || _type == 1 && !c.isTrigger)
							{
								c.enabled = false;
							}
						}
						_justPicked = true;
						StartCoroutine(CooldownJustPicked());

						foreach (Collider2D c in _cibleRamassage.GetComponents<Collider2D>())
						{
							c.enabled = true;
						}
						this.transform.parent = _cibleRamassage.transform;
						transform.localPosition = new Vector3(0, 0, 0);
						GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);

						// With _timeEscape at 0, no release is scheduled here.
						if (_timeEscape != 0)
						{
							StartCoroutine(CooldownRelease());
						}
					}
				}
				
			}
		}
		
	}

	IEnumerator CooldownJustPicked()
	{
		yield return new WaitForSeconds(0.2f);
		_justPicked = false;
	}

	/// <summary>
	/// valueZ becomes the z coordinate after release. Only the first Collider2D on _cibleRamassage
	/// is disabled, though pickup enabled all of them.
	/// </summary>
	public IEnumerator CooldownRelease(int valueZ = 0)
	{
		yield return new WaitForSeconds(_timeEscape);
		transform.parent = _cibleBase.transform;
		_cibleRamassage.GetComponent<Collider2D>().enabled = false;
		_isPicked = false;

		_justPicked = false;
		transform.position = new Vector3(transform.position.x, transform.position.y, valueZ);
		GetComponent<ActionMoveCamera>().MoveCam(this.gameObject, _targetEnd, 1);
		yield return new WaitForSeconds(0.2f);
	}
}
