/*
 * The first time the "vridniX" trigger collider enters, this sets every descendant of _herbe to
 * local y 1.25 (one chance in five) or 50 (otherwise). It then activates _platform, moves it 60
 * units along x to this trigger's y and z, and clears _platform's _first so that platform can fire
 * again. This object's _first stays set until some other TriggerTPPlatform calls SetFirst(false)
 * on it; if _platform refers back to this one, the two alternate.
 */
using UnityEngine;

public class TriggerTPPlatform : MonoBehaviour {

	public GameObject _platform;
	public GameObject _herbe;

	private bool _first;

	// Use this for initialization
	void Start () {
		if(this.name == "Platform1")
		{
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other)
	{

		if(other.isTrigger == true)
		{
			if(other.name=="vridniX")
			{
				if(_first==false)
				{
					// Starts at 1 because index 0 is _herbe's own Transform; every descendant is
					// included, not only direct children.
					for(int i=1; i < _herbe.GetComponentsInChildren<Transform>().Length ; i++)
					{
						// The integer Random.Range excludes its maximum, so rand is 1 to 5 and
						// rand == 1 has probability 1/5.
						int rand = Random.Range(1, 6);
						if (rand != 1)
						{
							_herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition = new Vector3(_herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition.x, 50.0f, _herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition.z);
						}
						else
						{
							_herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition = new Vector3(_herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition.x, 1.25f, _herbe.GetComponentsInChildren<Transform>()[i].transform.localPosition.z);
						}
					}
					_first = true;
					_platform.SetActive(true);
					// The new x is the platform's own x plus 60, while y and z come from this
					// trigger.
					_platform.transform.position = new Vector3(_platform.transform.position.x + 60, this.transform.position.y, this.transform.position.z);
					_platform.GetComponent<TriggerTPPlatform>().SetFirst(false);
				}
			}
		}
		
	}

	public void SetFirst(bool value)
	{
		_first = value;
	}
}
