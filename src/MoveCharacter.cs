/*
 * Starts or stops a character's movement in a cutscene. Move resolves the object by reference or
 * by name, then drives whichever movement script its tag or name selects, setting the "Depart"
 * animator flag and, for most types, the facing. The checks are separate ifs, so one object can
 * match several of them; for example, "vridniVIII" gets both its NaqqScript animation and a direct
 * Rigidbody2D velocity. Speed 0 means stop, and sens is multiplied into velocities and compared
 * with 1 and -1 for facing. MoveCharacterData.Launch calls Move through the "cinematicScripts"
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveCharacter : MonoBehaviour
{

    private GameObject _cible;
    private float _speed;
    private int _sens;
    private bool _stopvridniX;

    public void Move(GameObject cible = null, string nameCible = "", float speed = 5.3f, int sens = 1, bool suite = false, float pause = 0, int numCutscene = 0)
    {

        // Name lookup runs only when no reference was given. It must find an active object, or the
        // first member access below throws.
        if (cible == null)
        {
            cible = GameObject.Find(nameCible);
        }
        // Player-tagged objects, "Vilbel" and "Ghost" use CharacterControllerScript. "ancetre" and
        // "Herayin" use CharacterSecondScript, but only when they also pass this tag or name test.
        if (cible.tag == "Player" || cible.name == "Vilbel" || cible.name == "Ghost")
        {
            if (cible.name != "ancetre" && cible.name != "Herayin")
            {

                if (speed != 0)
                {
                    cible.GetComponent<CharacterControllerScript>().anim.SetBool("Depart", true);

                    cible.GetComponent<CharacterControllerScript>().MoveCharacter(sens, speed, true);
                }
                else
                {
                    // Stopping first releases an attached character with CeilJump(false). After
                    // StopRun, StopVridniX clears the remaining horizontal drift over the next
                    // half second.
                    if (cible.GetComponent<CharacterControllerScript>().GetIsAttach())
                    {
                        cible.GetComponent<CharacterControllerScript>().CeilJump(false);
                    }
                    cible.GetComponent<CharacterControllerScript>().anim.SetBool("Depart", false);
                    cible.GetComponent<CharacterControllerScript>().StopRun();
                    StartCoroutine(StopVridniX(cible));

                }
                // Flip runs only when the current speedDirection is nonzero and differs from sens.
                // A character standing still (speedDirection 0) keeps its facing.
                if (cible.GetComponent<CharacterControllerScript>().speedDirection != sens && cible.GetComponent<CharacterControllerScript>().speedDirection != 0)
                {
                    cible.GetComponent<CharacterControllerScript>().Flip();
                }
            }
            else
            {
                if (speed != 0)
                {
                    cible.GetComponent<CharacterSecondScript>().anim.SetBool("Depart", true);
                    cible.GetComponent<CharacterSecondScript>().MoveCharacter(sens, speed, true);
                }
                else
                {
                    cible.GetComponent<CharacterSecondScript>().anim.SetBool("Depart", false);
                    cible.GetComponent<CharacterSecondScript>().StopRun();
                }

                if (cible.GetComponent<CharacterSecondScript>().speedDirection != sens && cible.GetComponent<CharacterSecondScript>().speedDirection != 0)
                {
                    cible.GetComponent<CharacterSecondScript>().Flip();
                }
            }
        }

        // Hoop-tagged objects and "VilbelNPC" are switched between moving and immobile through
        // HoopScript, with Depart following speed.
        if (cible.tag == "Hoop" || cible.name == "VilbelNPC")
        {
            if (speed != 0)
            {
                cible.GetComponent<HoopScript>().setImmobile(false);
                cible.GetComponent<HoopScript>().anim.SetBool("Depart", true);
                cible.GetComponent<HoopScript>().Move(sens, speed);
            }
            else
            {
                cible.GetComponent<HoopScript>().setImmobile(true);
                cible.GetComponent<HoopScript>().anim.SetBool("Depart", false);
            }

            // Facing is read from localScale.x. sens -1 with scale 1, or sens 1 with scale -1,
            // calls Flip(true); a scale of 2 never matches, so such an object is never turned.
            if ((sens == -1 && cible.transform.localScale.x == 1) || (sens == 1 && cible.transform.localScale.x == -1))
            {
                cible.GetComponent<HoopScript>().Flip(true);
            }
        }

        if (cible.tag == "Megamolon")
        {
            // Move receives speed even when it is 0. setImmobile and Depart then record whether
            // the character moves or stops.
            cible.GetComponent<MegamolonScript>().Move(sens, speed);
            if (speed != 0)
            {
                cible.GetComponent<MegamolonScript>().setImmobile(false);
                cible.GetComponent<MegamolonScript>().anim.SetBool("Depart", true);
            }
            else
            {
                cible.GetComponent<MegamolonScript>().setImmobile(true);
                cible.GetComponent<MegamolonScript>().anim.SetBool("Depart", false);
            }

            if ((sens == -1 && cible.transform.localScale.x == 1) || (sens == 1 && cible.transform.localScale.x == -1))
            {
                cible.GetComponent<MegamolonScript>().Flip(true);
            }
        }

        if (cible.tag == "Cythotek")
        {
            // GardeMobile follows the same pattern as Megamolon: Move first, then the immobile
            // flag, Depart and the scale-based flip.
            cible.GetComponent<GardeMobile>().Move(sens, speed);
            if (speed != 0)
            {
                cible.GetComponent<GardeMobile>().setImmobile(false);
                cible.GetComponent<GardeMobile>().anim.SetBool("Depart", true);
            }
            else
            {
                cible.GetComponent<GardeMobile>().setImmobile(true);
                cible.GetComponent<GardeMobile>().anim.SetBool("Depart", false);
            }

            if ((sens == -1 && cible.transform.localScale.x == 1) || (sens == 1 && cible.transform.localScale.x == -1))
            {
                cible.GetComponent<GardeMobile>().Flip(true);
            }
        }

        if (cible.tag == "Babidabouwi")
        {
            // Babidabouwi gets no facing check here, so its orientation is left to
            // BabidabouwiScript.MoveCharacter.
            cible.GetComponent<BabidabouwiScript>().MoveCharacter(sens, speed);

            if (speed != 0)
            {
                cible.GetComponent<BabidabouwiScript>().setImmobile(false);
                cible.GetComponent<BabidabouwiScript>().anim.SetBool("Depart", true);
            }
            else
            {
                cible.GetComponent<BabidabouwiScript>().setImmobile(true);
                cible.GetComponent<BabidabouwiScript>().anim.SetBool("Depart", false);
            }
        }

        if (cible.tag == "Rouxbot")
        {
            // Rouxbot follows the same Move, immobile, Depart and scale-flip sequence as
            // Megamolon.
            cible.GetComponent<RouxbotScript>().Move(sens, speed);


            if (speed != 0)
            {
                cible.GetComponent<RouxbotScript>().setImmobile(false);
                cible.GetComponent<RouxbotScript>().anim.SetBool("Depart", true);
            }
            else
            {
                cible.GetComponent<RouxbotScript>().setImmobile(true);
                cible.GetComponent<RouxbotScript>().anim.SetBool("Depart", false);
            }

            if ((sens == -1 && cible.transform.localScale.x == 1) || (sens == 1 && cible.transform.localScale.x == -1))
            {
                cible.GetComponent<RouxbotScript>().Flip(true);
            }
        }
        if (cible.tag == "Stagiaire")
        {
            // Stagiaire gets Depart set to true whatever the speed. Its motion comes from the
            // velocity block below.
            cible.GetComponent<AnimationSimple>().anim.SetBool("Depart", true);
        }
        if (cible.name == "vridniVIII")
        {
            // vridniVIII is only flagged immobile when stopping; its motion also comes from the
            // velocity block below.
            if (speed != 0f)
            {
                cible.GetComponent<NaqqScript>().anim.SetBool("Depart", true);
            }
            else
            {
                cible.GetComponent<NaqqScript>().SetImmobile(true);
                cible.GetComponent<NaqqScript>().anim.SetBool("Depart", false);
            }
        }
        // These objects are moved by writing Rigidbody2D velocity directly as (speed * sens, 0),
        // which also discards any vertical velocity. For example, speed 5.3 and sens -1 gives
        // (-5.3, 0), and speed 0 halts them.
        if (cible.name == "Venn" || cible.name == "Mayonez" || cible.name == "Herayin" || cible.name == "Herayinfb" || cible.tag == "Trogoglux" || cible.name == "Beta" || cible.name == "Spidi" || cible.name == "vridniVIII" || cible.tag == "Stagiaire" || cible.name == "bossvridniX")
        {
            cible.GetComponent<Rigidbody2D>().velocity = new Vector2(speed * sens, 0);
        }

        if (suite)
        {
            // The manager's WaitPause runs on this component with the label "moveCharac".
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "moveCharac"));
        }
    }

    /// <summary>
    /// Waits 0.25 seconds, zeroes horizontal and angular velocity while keeping vertical velocity,
    /// waits another 0.25 seconds and zeroes them again. The loop makes 100 passes (i rises by 0.5
    /// up to 50) inside a single frame, because nothing in it yields.
    /// </summary>
    IEnumerator StopVridniX(GameObject cible)
    {
        yield return new WaitForSeconds(0.25f);
        float i = 0;
        while (i < 0.25f * 200)
        {
            cible.GetComponent<Rigidbody2D>().velocity = new Vector2(0, cible.GetComponent<Rigidbody2D>().velocity.y);
            cible.GetComponent<Rigidbody2D>().angularVelocity = 0f;
            i += 0.005f * 100f;
        }
        yield return new WaitForSeconds(0.25f);
        cible.GetComponent<Rigidbody2D>().velocity = new Vector2(0, cible.GetComponent<Rigidbody2D>().velocity.y);
        cible.GetComponent<Rigidbody2D>().angularVelocity = 0f;
    }

    /// <summary>
    /// _speed 0 means stop. _sens is the signed direction that Move multiplies into velocity and
    /// checks against 1 and -1.
    /// </summary>
    [System.Serializable]
    public class MoveCharacterData : ActionCinematic
    {
        public float _speed;
        public int _sens;

        public MoveCharacterData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(_cible, _nameCible, _speed, _sens, _suite, _pause, _numCutscene);
        }
    }
}
