/*
 * Calls SoundScript.PlaySound with _sound, 1.0, 0.0 and _override each time a collider tagged
 * "Walls" enters this trigger.
 */
using UnityEngine;

public class TriggerSound : MonoBehaviour {

	public string _tag;
	public string _sound;
	public bool _override;

	void Start()
	{
	}

	void Update()
	{

	}



	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Walls")
		{
			SoundScript.instance.PlaySound(_sound, 1.0f, 0.0f, _override);
		}
	}

}
