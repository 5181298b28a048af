/*
 * Handles a lance that kills the character tagged Player on contact. A lance with _naqq unset is
 * destroyed by walls. One with _naqq set stays in place and loses its child collider once its
 * parent Rigidbody2D stops, so it no longer hurts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// LanceNaqq permet de gïŋ―rer les lancïŋ―s par les naqqs
/// </summary>
public class LanceNaqq : MonoBehaviour
{
    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;
    private bool _checkOK = false;
    public bool _naqq;
    private bool _kill = true;

    // Use this for initialization
    void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        if (_naqq == true)
        {
            StartCoroutine(GoCheck());
        }
    }

    private IEnumerator GoCheck()
    {
        // Without this delay, a parent still at rest when the check begins would lose the collider
        // before it ever moves.
        yield return new WaitForSeconds(0.2f);
        _checkOK = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (_naqq == true)
        {

            if (transform.parent.GetComponent<Rigidbody2D>().velocity ==new Vector2(0,0) && _checkOK)
            {
                Destroy(GetComponentInChildren<Collider2D>());
                // Clearing the flag means the collider is removed only once.
                _checkOK = false;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && _kill ==true)
        {
            if (gameController != null)
            {
                gameControllerScript.setCharaIsDead(true);
            }
            if (soundScript != null)
            {
                soundScript.PlaySound("end_failure", 0.25f);
            }
        }
        if (other.tag == "Walls" && _naqq == false)
        {
            Destroy(this.gameObject);
        }
    }
    private IEnumerator CooldownDestruct()
    {
        yield return new WaitForSeconds(0.25f);
        Destroy(this.gameObject);
    }
}
