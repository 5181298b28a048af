/*
 * Drives a heart that chases the character once a 0.75 s start delay has passed. Start looks up
 * the game controller, sound script and character in Bibliotheque.bibliotheque, so those keys must
 * exist. Each physics step moves the heart toward the character unless CibleCoeur has paused
 * following. Touching the vridnix layer kills the character and destroys the heart. Entering a
 * Walls-tagged trigger also destroys the heart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoeurRouxbot : MonoBehaviour
{
    Vector2 newDir;

    public LayerMask vridnix;
    public LayerMask walls;
    private float _timeSpeed;

    public float speed;
    private bool _speedUp = true;

    private Transform leader;
    private Vector2 dir;
    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;

    private bool go = false;
    private bool playerDead = false;

    private bool _follow;

    void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];

        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        leader = Bibliotheque.bibliotheque["character"].transform;

        go = false;
        _follow = true;

        StartCoroutine(LetsGo());
    }

    void FixedUpdate()
    {
        if (!gameControllerScript.getCharaIsDead() && leader != null && go && !GameController.rotationNow && _follow)
        {
            // For the first 0.25 s of chasing, speed stays as set in the inspector. After that it
            // is multiplied by 5 once, and _speedUp keeps this from happening again.
            if (_timeSpeed < 0.25f)
                _timeSpeed += Time.fixedDeltaTime;
            else if(_speedUp)
            {
                speed *= 5;
                _speedUp = false;
            }

            // Scales the direction so its larger axis has length 1 and the other axis keeps its
            // ratio. For example, dir (4, −2) gives newDir (1, −0.5). When |x| equals |y|
            // (including both zero), neither branch runs and the previous newDir is kept.
            Vector2 dir = leader.position - transform.position;
            if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                newDir.x = dir.x / Mathf.Abs(dir.x);
                newDir.y = dir.y / Mathf.Abs(dir.x);
            }
            else if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
            {
                newDir.x = dir.x / Mathf.Abs(dir.y);
                newDir.y = dir.y / Mathf.Abs(dir.y);
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so velocity is newDir ×
            // speed × step.
            GetComponent<Rigidbody2D>().velocity = newDir * speed * Time.deltaTime;
        }

        // This check ignores _follow, so a paused heart can still kill. playerDead limits the kill
        // to once.
        if (!gameControllerScript.getCharaIsDead() && leader != null && go && !GameController.rotationNow && Physics2D.OverlapCircle(transform.position, 0.15f, vridnix) && playerDead == false)
        {
            playerDead = true;
            KillThePlayer();
        }
    }

    /// <summary>
    /// go becomes true only here, after the colliders are enabled, so both movement and the kill
    /// check wait 0.75 s.
    /// </summary>
    IEnumerator LetsGo()
    {
        yield return new WaitForSeconds(0.75f);
        foreach (Collider2D col in GetComponents<Collider2D>())
        {
            col.enabled = true;
        }
        go = true;
    }

    /// <summary>
    /// CibleCoeur starts this coroutine on its own object. After a zero-second wait, which lasts at
    /// least one frame, it re-enables following.
    /// </summary>
    public IEnumerator ReFollow()
    {
        yield return new WaitForSeconds(0);
        _follow = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Walls")
        {
            Destroy(gameObject);
        }
    }

    private void KillThePlayer()
    {    
        soundScript.PlaySound("end_failure", 0.25f, 0, false, 0);
        gameControllerScript.setCharaIsDead(true);
        Destroy(gameObject);
    }

    public void SetFollow(bool value)
    {
        _follow = value;
    }
}
