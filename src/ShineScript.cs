using UnityEngine;

public class ShineScript : MonoBehaviour {

	public float alpha;
	Material mat;

	// Use this for initialization
	void Start () {
	
	}
}
