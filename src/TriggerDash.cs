using UnityEngine;

/// <summary>
/// Starts a dash on the entering player; with _os set, the zone works only once.
/// </summary>
public class TriggerDash : MonoBehaviour
{
    public bool _os;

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
        if (other.tag == "Player" && other.isTrigger)
        {
            StartCoroutine(other.GetComponent<CharacterControllerScript>().Dash());
            if (_os)
            {
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
