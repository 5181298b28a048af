/*
 * A homing projectile that re-aims at the character in bursts. LaunchForce stops it and pushes it
 * toward the player, and after each _timeChangeMax seconds it aims again. Its circle colliders are
 * switched on after one second of physics time. Overlapping the vridnix layer kills the player
 * once. After its first re-aim, touching the BodyvridniX2 trigger hits that boss, asks
 * MissilevridniXController to resume its patterns, and destroys the missile.
 */
using UnityEngine;
using System;

public class MissileUltime : MonoBehaviour
{

    private Transform leader;
    private Vector2 dir;
    private GameObject gameController;
    private GameController gameControllerScript;
    private bool go, playerDead;

    public LayerMask vridnix;


    private float _timeChange;
    public float _timeChangeMax;
    private bool _launched, _isPhysic, _killOK;
    private float _timephysic;
    public float speed;


    private Vector2 newDir = new Vector2();

    // Use this for initialization
    void Start ()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        leader = Bibliotheque.bibliotheque["character"].transform;

        // go stays false during the first LaunchForce, so FixedUpdate cannot kill the player
        // before the first launch is done.
        go = false;
        LaunchForce();
        go = true;
	}
	
	void FixedUpdate ()
    {
        // The kill is skipped while the character is already dead or while
        // GameController.rotationNow is set. playerDead makes it happen only once.
        if (!gameControllerScript.getCharaIsDead() && leader != null && go && !GameController.rotationNow && Physics2D.OverlapCircle(transform.position, 0.15f, vridnix) && !playerDead)
        {
            playerDead = true;
            KillThePlayer();
        }


        if (_launched)
        {
            _timeChange += Time.fixedDeltaTime;
            if (_timeChange > _timeChangeMax)
            {
                _launched = false;
                _timeChange = 0;
                // Set from the second aim on, so the missile cannot hit the boss until
                // _timeChangeMax seconds after it spawns.
                _killOK = true;
                LaunchForce();
            }
        }

        if (!_isPhysic)
        {
            _timephysic += Time.fixedDeltaTime;
            // After one second, every CircleCollider2D on this object is enabled, and this is
            // repeated each step afterwards.
            if (_timephysic > 1)
            {
                foreach (CircleCollider2D col in GetComponents<CircleCollider2D>())
                {
                    col.enabled = true;
                }
            }
        }
    }


    void LaunchForce()
    {
        SoundScript.instance.PlaySound("sonarMissile");
        Vector2 dirPlayer = leader.position - transform.position;

        // Divides by the larger axis so the dominant component is ±1, e.g. a delta of (4, -2)
        // gives (1, -0.5). When both axes are equal in size, neither branch runs and the previous
        // newDir is reused.
        if (Mathf.Abs(dirPlayer.x) > Mathf.Abs(dirPlayer.y))
        {
            newDir.x = dirPlayer.x / Mathf.Abs(dirPlayer.x);
            newDir.y = dirPlayer.y / Mathf.Abs(dirPlayer.x);
        }
        else if (Mathf.Abs(dirPlayer.x) < Mathf.Abs(dirPlayer.y))
        {
            newDir.x = dirPlayer.x / Mathf.Abs(dirPlayer.y);
            newDir.y = dirPlayer.y / Mathf.Abs(dirPlayer.y);
        }
        

        // Clearing the velocity first makes each burst start from rest, so only newDir and speed
        // set the new motion.
        GetComponent<Rigidbody2D>().velocity = new Vector2();
        GetComponent<Rigidbody2D>().AddForce(newDir* speed);
        _launched = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "BodyvridniX2" && other.isTrigger && _killOK && !other.transform.parent.GetComponent<BossvridniX2>().cooldownHit)
        {
            StartCoroutine(GameObject.Find("MissilevridniXController").GetComponent<MissilevridniXController>().RelaunchPatterns(0.5f));
            other.transform.parent.GetComponent<BossvridniX2>().Hit();
            Destroy(gameObject);
        }
    }

    void KillThePlayer()
    {
        SoundScript.instance.PlaySound("end_failure", 0.25f);

        if (DataControl.control._dicoData.ContainsKey("vridniXFinal_2"))
        {
            DataControl.control._dicoData["vridniXFinal_2"].Deaths++;
            // The time comes from the controller's static fight timer, not from this missile.
            DataControl.control._dicoData["vridniXFinal_2"].Time += (float)System.Math.Round(MissilevridniXController._timeFinish, 2);
        }

        gameControllerScript.setCharaIsDead(true);
        Destroy(gameObject);
    }



}
