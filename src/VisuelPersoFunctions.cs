/*
 * Sits on a character's visual child and exposes one-argument methods. They either forward to
 * scripts on the parent (CharacterControllerScript, CharacterSecondScript, NaqqScript, the boss
 * scripts, SoundScriptPerso) or set parameters on this object's Animator or on a sibling's
 * Animator and SpriteRenderer. Forwarders test each parent script in turn, so a parent carrying
 * several gets every call, and a parent carrying none gets nothing. Siblings are reached by fixed
 * indices into the parent's GetComponentsInChildren array, so the hierarchy order decides which
 * object changes.
 */
using UnityEngine;

public class VisuelPersoFunctions : MonoBehaviour
{

    /// <summary>
    /// PlaySoundPerso passes this flag through to SoundScriptPerso.PlaySound.
    /// </summary>
    public bool _override;

    public void playSound(string value)
    {
        SoundScript.instance.PlaySound(value);
    }

    public void stopSound(string value)
    {
        SoundScript.instance.StopSound(value);
    }

    /// <summary>
    /// Each of the three parent scripts that is present receives the same value.
    /// </summary>
    public void setBouche(int value)
    {
        if (transform.parent.GetComponent<CharacterControllerScript>() != null)
        {
            transform.parent.GetComponent<CharacterControllerScript>().setBouche(value);
        }
        if (transform.parent.GetComponent<CharacterSecondScript>() != null)
        {
            transform.parent.GetComponent<CharacterSecondScript>().setBouche(value);
        }
        if (transform.parent.GetComponent<NaqqScript>() != null)
        {
            transform.parent.GetComponent<NaqqScript>().setBouche(value);
        }
    }

    public void DialogueDos(int value)
    {
        if (transform.parent.GetComponent<CharacterControllerScript>() != null)
        {
            transform.parent.GetComponent<CharacterControllerScript>().DialogueDos(value);
        }
        if (transform.parent.GetComponent<CharacterSecondScript>() != null)
        {
            transform.parent.GetComponent<CharacterSecondScript>().DialogueDos(value);
        }
    }

    /// <summary>
    /// The cutscene number goes to CharacterControllerScript and to CharacterSecondScript if
    /// present; NaqqScript is not checked here.
    /// </summary>
    public void NextAction(int numCutscene)
    {
        if (transform.parent.GetComponent<CharacterControllerScript>() != null)
        {
            transform.parent.GetComponent<CharacterControllerScript>().NextAction(numCutscene);
        }
        if (transform.parent.GetComponent<CharacterSecondScript>() != null)
        {
            transform.parent.GetComponent<CharacterSecondScript>().NextAction(numCutscene);
        }
    }

    /// <summary>
    /// A parent with LaunchAnimTrog handles the expression itself. Otherwise this object's own
    /// Animator receives it.
    /// </summary>
    public void SetExpression(int value)
    {
        if (transform.parent.GetComponent<LaunchAnimTrog>() != null)
        {
            transform.parent.GetComponent<LaunchAnimTrog>().ChangeExpression(value);
        }
        else
        {
            GetComponent<Animator>().SetInteger("Expression", value);
        }
    }

    /// <summary>
    /// Index 1 is the first active child of the parent in depth-first order, which may be this
    /// object. The int is set as the float parameter Speed.
    /// </summary>
    public void OnTheRun(int value)
    {
        transform.parent.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetFloat("Speed", value);
    }

    /// <summary>
    /// As in SetAttack and SetEating, only 0 gives false and any other value, such as 2, gives
    /// true.
    /// </summary>
    public void SetRebond(int value)
    {
        if (value == 0)
        {
            gameObject.GetComponent<Animator>().SetBool("Rebond", false);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetBool("Rebond", true);
        }
    }

    public void SetAttack(int value)
    {
        if (value == 0)
        {
            gameObject.GetComponent<Animator>().SetBool("Attack", false);
        }
        else
        {
            gameObject.GetComponent<Animator>().SetBool("Attack", true);
        }
    }

    /// <summary>
    /// Index 2 is the entry after the first child: that child's own first child if it has one,
    /// otherwise the parent's second child. Only 0 hides its sprite.
    /// </summary>
    public void HideOeil(int value)
    {
        if (value == 0)
        {
            transform.parent.GetComponentsInChildren<Transform>()[2].GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            transform.parent.GetComponentsInChildren<Transform>()[2].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public void SetAnimScenario(int value)
    {
        gameObject.GetComponent<Animator>().SetInteger("NumAnimScenario", value);
    }

    public void StopTalking()
    {
        gameObject.GetComponent<Animator>().SetInteger("Expression", 0);
    }

    /// <summary>
    /// The parent must carry a GammaScript, or the lookup returns null and the access throws.
    /// </summary>
    public void StopSpawning()
    {
        transform.parent.GetComponent<GammaScript>().anim.SetBool("Spawning", false);
    }

    public void ResetAnim(int value)
    {
        GetComponent<Animator>().SetInteger("NumAnim", value);
    }

    public void TrogogluxDead()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Plays only while this object's Renderer is visible to some camera. stopSoundNaqq below has
    /// no such check, so stopping works even off screen.
    /// </summary>
    public void playSoundNaqq(string value)
    {
        if (GetComponent<Renderer>().isVisible)
        {
            if (transform.parent.GetComponent<NaqqScript>() != null)
            {
                transform.parent.GetComponent<NaqqScript>().playSound(value);
            }
            if (transform.parent.GetComponent<BossvridniX1>() != null)
            {
                transform.parent.GetComponent<BossvridniX1>().playSound(value);
            }
            if (transform.parent.GetComponent<BossvridniX3>() != null)
            {
                transform.parent.GetComponent<BossvridniX3>().playSound(value);
            }
        }
    }

    public void stopSoundNaqq(string value)
    {
        if (transform.parent.GetComponent<NaqqScript>() != null)
        {
            transform.parent.GetComponent<NaqqScript>().stopSound(value);
        }
        if (transform.parent.GetComponent<BossvridniX1>() != null)
        {
            transform.parent.GetComponent<BossvridniX1>().stopSound(value);
        }
        if (transform.parent.GetComponent<BossvridniX3>() != null)
        {
            transform.parent.GetComponent<BossvridniX3>().stopSound(value);
        }
    }

    /// <summary>
    /// Requires both visibility and a SoundScriptPerso on the parent; -1 and 0 are fixed arguments
    /// passed along with _override.
    /// </summary>
    public void PlaySoundPerso(int value)
    {
        if (GetComponent<Renderer>().isVisible && transform.parent.GetComponent<SoundScriptPerso>() != null)
        {
            transform.parent.GetComponent<SoundScriptPerso>().PlaySound(value, -1f, 0f, _override);
        }
    }

    /// <summary>
    /// Unlike stopSoundNaqq, stopping here also requires the Renderer to be visible.
    /// </summary>
    public void StopSoundPerso(int value)
    {
        if (GetComponent<Renderer>().isVisible && transform.parent.GetComponent<SoundScriptPerso>() != null)
        {
            transform.parent.GetComponent<SoundScriptPerso>().StopSound(value);
        }
    }

    public void SetEating(int value)
    {
        if (value == 0)
        {
            GetComponent<Animator>().SetBool("Eating", false);
        }
        else
        {
            GetComponent<Animator>().SetBool("Eating", true);
        }
    }

    public void SetNumIdle(int value)
    {
        GetComponent<Animator>().SetInteger("NumIdle", value);
    }

    /// <summary>
    /// Length - 2 picks the second-to-last entry of the parent's array; with 5 entries, that is
    /// index 3. Value 0 hides its sprite and any other value shows it, and in both cases the value
    /// becomes its NumAnim.
    /// </summary>
    public void SetFace(int value)
    {
        if (value == 0)
        {
            transform.parent.GetComponentsInChildren<Transform>()[transform.parent.GetComponentsInChildren<Transform>().Length - 2].GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            transform.parent.GetComponentsInChildren<Transform>()[transform.parent.GetComponentsInChildren<Transform>().Length - 2].GetComponent<SpriteRenderer>().enabled = true;
        }
        transform.parent.GetComponentsInChildren<Transform>()[transform.parent.GetComponentsInChildren<Transform>().Length - 2].GetComponent<Animator>().SetInteger("NumAnim", value);
    }

    /// <summary>
    /// Targets the same index-2 object as HideOeil.
    /// </summary>
    public void DialogueOeil(int value)
    {
        transform.parent.GetComponentsInChildren<Transform>()[2].GetComponent<Animator>().SetInteger("NumAnim", value);
    }

    /// <summary>
    /// Targets the same index-1 object as OnTheRun.
    /// </summary>
    public void SetStateBouche(int value)
    {
        transform.parent.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumAnimScenario", value);
    }
}
