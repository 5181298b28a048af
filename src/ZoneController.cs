using UnityEngine;

/// <summary>
/// ZoneController permet de gïŋ―rer les zones d'ïŋ― la fin de l'ïŋ―re 1.
/// </summary>
public class ZoneController : MonoBehaviour
{
    public int numZone;
    /// <summary>
    /// Shared by every zone: the last zone the player's trigger entered wins.
    /// </summary>
    public static int _zonePlayer;

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the player's trigger collider counts, so entering with a second collider does not
        // set the zone twice.
        if (other.isTrigger && other.tag=="Player")
        {
            _zonePlayer = numZone;
        }
    }
}
