/*
 * Kills the player character on contact, in one of two boss setups chosen by the parent object's
 * name. Under bossvridniX, contact with the collider named Herayin plays the eating animation and
 * marks the character dead, but only while the parent's BossvridniX1 has life points left and no
 * hit cooldown. Under bossvridniXEnd, contact with TriggerHerayin while BossvridniX3 is not
 * _vulnerable disables _trigger and marks the character dead. The enter and stay handlers run the
 * same checks, so the result does not depend on when the overlap began.
 */
using UnityEngine;

public class KillHerayin : MonoBehaviour
{
    private GameObject gameController;
    private GameController gameControllerScript;


    /// <summary>
    /// Fight time in seconds, counted from Start in physics steps and added to the death
    /// statistics.
    /// </summary>
    private float _timeFinish;
    /// <summary>
    /// Set on the first bite and never cleared here, so one instance triggers the bossvridniX death
    /// at most once.
    /// </summary>
    private bool _already;
    public GameObject _trigger;

    void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();

        _timeFinish = 0;
    }

    public void FixedUpdate()
    {
        _timeFinish += Time.fixedDeltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Herayin" && transform.parent.name == "bossvridniX")
        {
            
            if (transform.parent.GetComponent<BossvridniX1>().lifepoints > 0 && transform.parent.GetComponent<BossvridniX1>() != null && !transform.parent.GetComponent<BossvridniX1>().cooldownHit && !_already)
            {
                _already = true;

                // The statistics entry is only updated when it already exists; this class never
                // creates it.
                if (DataControl.control._dicoData.ContainsKey("vridniXFinal_1"))
                {
                    DataControl.control._dicoData["vridniXFinal_1"].Deaths++;
                    // Rounded to two decimals before adding, e.g. 12.346 seconds adds 12.35 to the
                    // stored total.
                    DataControl.control._dicoData["vridniXFinal_1"].Time += (float)System.Math.Round(_timeFinish, 2);
                }

                SoundScript.instance.PlaySound("megamolonBite", 0.5f);

                transform.parent.GetComponent<BossvridniX1>().anim.SetBool("Eating", true);
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f);
            }
        }
        

        if (other.name == "TriggerHerayin" && transform.parent.name == "bossvridniXEnd" )
        {
            if (transform.parent.GetComponent<BossvridniX3>() != null && !transform.parent.GetComponent<BossvridniX3>()._vulnerable)
            {
                _trigger.SetActive(false);
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f);
            }
            

        }


        
        
    }

    /// <summary>
    /// Covers overlaps that began while the conditions did not hold, e.g. during cooldownHit, and
    /// catches the character once they become true. Unlike the enter handler, this bossvridniX
    /// branch does not update the death count or time.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "Herayin" && transform.parent.name == "bossvridniX")
        {
            if (transform.parent.GetComponent<BossvridniX1>().lifepoints > 0 && transform.parent.GetComponent<BossvridniX1>() != null && !transform.parent.GetComponent<BossvridniX1>().cooldownHit && !_already)
            {
                _already = true;
                SoundScript.instance.PlaySound("megamolonBite", 0.5f);
                transform.parent.GetComponent<BossvridniX1>().anim.SetBool("Eating", true);
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f);
            }
        }


        // Like Enter, this branch disables the player trigger so the death is not repeated on
        // every physics step of overlap.
        if (other.name == "TriggerHerayin" && transform.parent.name == "bossvridniXEnd")
        {
            if (transform.parent.GetComponent<BossvridniX3>() != null && !transform.parent.GetComponent<BossvridniX3>()._vulnerable)
            {
                _trigger.SetActive(false);
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f);
            }
            


        }
    }



}
