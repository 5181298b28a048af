/*
 * Handles an exit trigger zone. When the player first enters an unblocked exit, it marks an
 * optional secret as found, tells the game controller the exit was reached and whether it is fake,
 * and plays a sound. Listed story characters that enter are pulled in by the CharaDisappear
 * coroutine and destroyed. A blocked exit opens once DecreaseTarget has counted numberTarget down
 * to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitController : MonoBehaviour
{
    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;

    /// <summary>
    /// Passed to the game controller when the player reaches the exit.
    /// </summary>
    public bool fakeExit;
    private bool alreadyEnter;
    private bool vridniXEnter;

    /// <summary>
    /// While true, the trigger ignores everything; UnlockExit clears it.
    /// </summary>
    public bool exitBlocked = false;
    public int numberTarget;

    /// <summary>
    /// Index into the saved secrets array to mark on exit, or -1 for none.
    /// </summary>
    public int _secretFound = -1;

    // Use this for initialization
    void Start()
    {
        // Both references come from the shared Bibliotheque lookup, so those entries must exist
        // before Start runs.
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();

        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!exitBlocked)
        {
            // vridniXEnter makes this run once per exit, so re-entering the zone does not report
            // the exit again.
            if (tag == "Zone_Exit" && other.tag == "Player" && !vridniXEnter)
            {
                // A Player-tagged object named Vilbel does not count as reaching the exit.
                if (other.name != "Vilbel")
                {
                    vridniXEnter = true;

                    if (_secretFound != -1)
                    {
                        DataControl.control._secretsFind[_secretFound] = true;
                    }

                    // Only these two scenes also set the chambre flag on the game controller.
                    if (SceneManager.GetActiveScene().name == "chambre" || SceneManager.GetActiveScene().name == "base_ancetre")
                    {
                        gameControllerScript.setChambre(true);
                    }
                    gameControllerScript.setExitIsTouched(true);
                    soundScript.PlaySound("end_success", -1, 0, false, 0);
                    gameControllerScript.setFakeExit(fakeExit);
                }
            }

            if (other.name == "Venn" || other.name == "Toutou" || other.name == "Herayin" || (other.tag != "Player" && other.name == "Vilbel") || other.tag == "Trogoglux" || other.name == "Beta" || other.name == "bossvridniX" 
                || other.name == "Ghost" || other.name == "Mayonez" || other.name == "BoulevridniX" || (other.name == "Vilbel" && other.tag != "Player"))
            {
                // bossvridniX leaves alreadyEnter false, so later characters can still be absorbed
                // after it; any other listed character sets it and blocks all later ones.
                if (!alreadyEnter)
                {
                    // Validate exit
                    if (other.name != "bossvridniX")
                    {
                        alreadyEnter = true;
                    }

                    StartCoroutine(CharaDisappear(other.gameObject));

                    if (other.name == "Venn" || other.name == "bossvridniX")
                    {
                        soundScript.PlaySound("end_success", -1, 0, false, 0);
                        // Sets the scenario animation on the last Transform in the character's
                        // hierarchy, which must carry the Animator.
                        other.GetComponentsInChildren<Transform>()[other.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("NumAnimScenario", 1);
                    }

                    if (other.name == "BoulevridniX")
                    {
                        // Stops its control and flight, and moves the AudioListener to the main
                        // camera so audio keeps a listener once the character is gone, then
                        // removes the control script.
                        other.GetComponent<CharacterSecondScript>().controlOK = false;
                        other.GetComponent<CharacterSecondScript>().fly = false;
                        if (other.GetComponent<AudioListener>() != null)
                        {
                            Camera.main.gameObject.AddComponent<AudioListener>();
                            other.GetComponent<AudioListener>().enabled = false;
                        }
                        Destroy(other.GetComponent<CharacterSecondScript>());
                        soundScript.PlaySound("end_success", -1, 0, false, 0);
                    }
                }
            }

        }
    }

    public void DecreaseTarget()
    {
        // E.g. numberTarget 3 unlocks on the third call; the check is for exactly zero, so later
        // calls unlock nothing again.
        numberTarget--;

        if (numberTarget == 0)
        {
            UnlockExit();
        }
    }

    public void UnlockExit()
    {
        // Hides the sprite on the first child, then lets the trigger react again.
        GetComponentsInChildren<Transform>()[1].GetComponent<SpriteRenderer>().enabled = false;
        exitBlocked = false;
        SoundScript.instance.PlaySound("endNaqq", -1, 0, false, 0);
    }

    IEnumerator CharaDisappear(GameObject other)
    {
        // Each step moves 5% of the remaining way to the exit centre; after this step and 50 more,
        // about 7% of the distance is left.
        other.transform.position = Vector3.Lerp(other.transform.position, transform.position, 0.05f);

        // 50 steps 0.025 s apart take at least 1.25 s. Gravity and velocity are zeroed every step
        // so physics cannot pull the character away, the rotation grows by 2 degrees per step
        // (2450 degrees in all), and the scale shrinks to 0.97^50, about 22%.
        for (int i = 0; i < 50; i++)
        {
            other.GetComponent<Rigidbody2D>().gravityScale = 0;
            other.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            other.transform.Rotate(Vector3.forward * i * 2);
            other.transform.position = Vector3.Lerp(other.transform.position, transform.position, 0.05f);
            other.transform.localScale = new Vector3(other.transform.localScale.x * 0.97f, other.transform.localScale.y * 0.97f);
            yield return new WaitForSeconds(0.025f);
        }

        // Destroy only takes effect at the end of the frame, so the character is moved far out of
        // the scene first.
        other.transform.position = new Vector3(-999, 999);

        Destroy(other.gameObject);
    }
}
