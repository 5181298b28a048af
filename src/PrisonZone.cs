/*
 * Takes delivered stagiaires from the player and counts down to a final event. When the player
 * collider vridniX enters while carrying a stagiaire, the stagiaire is dropped with gravity back
 * on. Its animation is reset and its colliders are re-enabled. A localized speech bubble is shown,
 * and Ramassage.CooldownRelease is started for it. Each delivery lowers _nbStagiaires. Early
 * deliveries reveal a crack object a moment later through DisplayFissure, and the last one
 * activates _startCS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class PrisonZone : MonoBehaviour
{
	private GameObject _stagiaire;
	private GameObject _body;
	public GameObject _startCS;
	/// <summary>
	/// Stagiaires still to deliver. It is set in the Inspector, copied into _nbStagiaireMax at
	/// Start and lowered by one per delivery.
	/// </summary>
	public int _nbStagiaires;
	public GameObject[] _fissures;

	private int _nbStagiaireMax;
	// Start is called before the first frame update
	void Start()
    {
		_nbStagiaireMax = _nbStagiaires;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.isTrigger && other.name == "vridniX") 
		{
			// GetComponentsInChildren lists the root first, then children depth-first. The
			// thirteenth entry is taken as the carried stagiaire, and nothing happens while that
			// slot is named VisuelvridniX.
			if(other.GetComponentsInChildren<Transform>()[12].name != "VisuelvridniX")
			{
				SoundScript.instance.PlaySound("ramassage2",0.5f,0,false,0);
				SoundScript.instance.PlaySound("squashBrain",1,0,false,0);
				_stagiaire = other.GetComponentsInChildren<Transform>()[12].gameObject;
				_stagiaire.GetComponent<Rigidbody2D>().gravityScale = 1f;

				_body = _stagiaire.GetComponentsInChildren<Transform>()[4].gameObject;

				_stagiaire.transform.localScale = new Vector3(1f,1f,1f);
				// The last Transform in the stagiaire's hierarchy holds its Animator. Caught is
				// cleared, undoing what Ramassage.Update set on pickup, and scenario animation 2
				// is selected.
				_stagiaire.GetComponentsInChildren<Transform>()[_stagiaire.GetComponentsInChildren<Transform>().Length - 1].
					GetComponent<Animator>().SetBool("Caught",false);
				_stagiaire.GetComponentsInChildren<Transform>()[_stagiaire.GetComponentsInChildren<Transform>().Length - 1].
					GetComponent<Animator>().SetInteger("NumAnimScenario",2);

				// Ramassage disabled the stagiaire's own colliders at pickup. They are switched
				// back on together with those of the fifth Transform entry, taken as its body.
				foreach(Collider2D c in _stagiaire.GetComponents<Collider2D>())
				{
					c.enabled = true;
				}
				foreach (Collider2D c in _body.GetComponents<Collider2D>())
				{

					c.enabled = true;
				}

				// The speech bubble is moved under the stagiaire at sibling index 4 and filled
				// with the localized text for EndStagiaire_ plus the stagiaire's number. It is
				// placed 1.5 units above and 10 units lower on z, and shown until HideBulle runs.
				_stagiaire.GetComponent<StagiaireScript>()._canvasBulle.transform.SetParent(_stagiaire.transform);
				_stagiaire.GetComponent<StagiaireScript>()._canvasBulle.transform.SetSiblingIndex(4);
				_stagiaire.GetComponent<StagiaireScript>()._canvasBulle.GetComponentInChildren<UnityEngine.UI.Text>().text =
					LanguageManager.Instance.GetTextValue("EndStagiaire_" + _stagiaire.GetComponent<StagiaireScript>()._numStagiaire);
				_stagiaire.GetComponent<StagiaireScript>()._canvasBulle.transform.position = new Vector3(_stagiaire.transform.position.x, _stagiaire.transform.position.y + 1.5f, _stagiaire.transform.position.z - 10);
				_stagiaire.GetComponent<StagiaireScript>()._canvasBulle.enabled = true;

				SoundScript.instance.PlaySound("hoopVoice",0.5f,0,true,0);

				StartCoroutine(_stagiaire.GetComponent<StagiaireScript>().HideBulle());
				// This is tested before the decrement. With a starting count of 5, cracks appear
				// on the first three drops (counts 5, 4, 3) at indices 0, 1, 2, so _fissures needs
				// at least the starting count minus two entries.
				if (_nbStagiaires > 2)
				{
					StartCoroutine(DisplayFissure());
				}

				_nbStagiaires -= 1;
				// Clears the player's picking flag so Ramassage lets it grab another stagiaire.
				other.GetComponent<CharacterControllerScript>().SetIsPicking(false);
				// Integer division: with 4 left, 4/10 = 0 and the argument is 1. CooldownRelease
				// uses it as the z coordinate after waiting that stagiaire's _timeEscape.
				StartCoroutine(_stagiaire.GetComponent<Ramassage>().CooldownRelease(1-(_nbStagiaires/10)));
				if(_nbStagiaires == 0)
				{
					_startCS.SetActive(true);
				}
			}
			
		}
		
	}

	IEnumerator DisplayFissure()
	{
		yield return new WaitForSeconds(0.2f);
		// Runs 0.2s after the decrement. With a starting count of 5, the first drop reads index
		// 5-4-1 = 0.
		_fissures[_nbStagiaireMax - _nbStagiaires - 1].SetActive(true);
	}
}
