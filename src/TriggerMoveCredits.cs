using UnityEngine;

/// <summary>
/// Resets mover1's speed when _cible enters this zone.
/// </summary>
public class TriggerMoveCredits : MonoBehaviour
{
    public GameObject _cible;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject == _cible)
	    {
            GameObject.Find("mover1").GetComponent<MoveScript>().ResetSpeed();
	    }
    }
}
