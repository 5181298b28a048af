/*
 * A collectible secret identified by _identifiant. Start destroys it when DataControl already
 * marks that index as found. On player contact it plays a sound and passes its id to the
 * ExitController on the Zone_Exit object. It then disables its circle collider and hides its first
 * child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretObject : MonoBehaviour
{
	public int _identifiant;
    // Start is called before the first frame update
    void Awake()
    {
        
    }

	private void Start()
	{
		// _identifiant must be a valid index into _secretsFind.
		if (DataControl.control._secretsFind[_identifiant])
		{
			Destroy(this.gameObject);			
		}
	}

	// Update is called once per frame
	void Update()
    {
        
    }

	IEnumerator DestructSecret()
	{
		yield return new WaitForSeconds(1f);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player" && other.isTrigger)
		{
			SoundScript.instance.PlaySound("pills", 0.25f, 0, false, 0);
			// _secretFound holds a single id, so a later pickup in the same level overwrites it.
			GameObject.FindWithTag("Zone_Exit").GetComponent<ExitController>()._secretFound = _identifiant;
			GetComponent<CircleCollider2D>().enabled = false;
			GetComponentsInChildren<Transform>()[1].gameObject.SetActive(false);
			StartCoroutine(DestructSecret());
		}
	}
}
