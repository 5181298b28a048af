using UnityEngine;

public class DestructiblePlatform : MonoBehaviour {
	/// <summary>
	/// Holds a count of targets; BreakIt destroys the whole object.
	/// </summary>
	public int _nbCible;

	// Update is called once per frame
	void Update () {
		
	}

	void BreakIt(){
		Destroy (gameObject);
	}
}
