/*
 * Runs a short-lived clone enemy that counts down a lifetime and explodes when it runs out. It
 * dies early if it touches an invincible vridniX, or if it touches Trogoglux-tagged objects; in
 * that second case it first damages Alpha, Beta or Gamma foes if its own invincibility has ended.
 * Until SetTransparent(false) is called, touching a vulnerable vridniX does nothing; afterwards
 * that contact ends the game. Death goes through FXDead for sound, particles and the Mort
 * animation, then through Dead, which strips physics and control and destroys the object half a
 * second later. The _hit flag keeps that sequence from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoppelgangerScript : MonoBehaviour
{
    /// <summary>
    /// _invincible only blocks the damage this clone deals to Alpha, Beta and Gamma, not its own
    /// death. It clears once the wait passed to SetTime has elapsed.
    /// </summary>
    private bool _invincible = true;
    private bool _hit;
    /// <summary>
    /// While true, contact with a vulnerable vridniX does not kill the player; _test clears it at
    /// start, and SetTransparent clears it later.
    /// </summary>
    private bool _transparent = true;
    private bool _countdown;
    private float _timeExplode;
    /// <summary>
    /// Lifetime in seconds of physics time before the timed explosion; SetTime overwrites it.
    /// </summary>
    public float _timeMax = 6f;

    private GameObject gameController;
    private CharacterControllerScript charaScript;
    private GameController gameControllerScript;
    [HideInInspector]
    public Vector2 _speedTemp;
    public bool _test;

    private GameObject _particleSpawn;
    private GameObject particle_prefab;
    private SoundScriptPerso soundScriptPerso;

    private void Awake()
    {
        particle_prefab = Resources.Load("Prefabs/FX/teleportationGamma") as GameObject;
    }

    private void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        // Physics2D.IgnoreLayerCollision works layer-wide, so every object on this layer stops
        // colliding with layer 23, not just this clone.
        Physics2D.IgnoreLayerCollision(gameObject.layer, 23);
        _countdown = true;

        if (_test)
        {
            _transparent = false;
        }

        // One particle object is created per clone and shared by the timed explosion and FXDead;
        // it is moved into place only when played.
        _particleSpawn = Instantiate(particle_prefab, new Vector3(), new Quaternion());

        // GetComponentsInChildren lists this object's own Transform first, so index 6 is the
        // seventh transform in hierarchy order; the sound component has to sit there or this
        // throws.
        soundScriptPerso = GetComponentsInChildren<Transform>()[6].GetComponent<SoundScriptPerso>();
        soundScriptPerso.PlaySound(0, .4f, 0f, false);
    }

    public void SetTime(float value, float valueWait)
    {
        _timeMax = value;
        // The invincibility wait runs in its own coroutine, independent of the lifetime countdown
        // in FixedUpdate.
        StartCoroutine(StopInvincible(valueWait));
    }

    private void Update()
    {

    }
    private void FixedUpdate()
    {
        if (_countdown)
        {
            // Counts every physics step, even during a rotation; with _timeMax 6 and 0.02 s steps,
            // the explosion comes after about 300 steps.
            _timeExplode += Time.fixedDeltaTime;
            if (_timeExplode > _timeMax)
            {
                // Clearing the tag takes effect at once, while Destroy only removes the object at
                // the end of the frame.
                tag = "Untagged";

                soundScriptPerso.PlaySound(1, -1f, 0f, false);
                _particleSpawn.transform.position = new Vector3(transform.position.x, transform.position.y, -5f);
                _particleSpawn.transform.parent = Bibliotheque.bibliotheque["level"].transform;
                _particleSpawn.GetComponent<ParticleSystem>().Play();

                Destroy(gameObject);
            }
        }
    }

    private IEnumerator StopInvincible(float valueWait)
    {
        yield return new WaitForSeconds(valueWait); 

        // Dead destroys the controller component, so this null check covers a clone killed during
        // the wait.
        if (GetComponent<CharacterControllerScript>() != null) GetComponent<CharacterControllerScript>().MoveOneTouch(true);

        _invincible = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contact with vridniX is ignored during a rotation or once its controller reports the
        // end; the object must carry a CharacterControllerScript or this throws.
        if (other.name == "vridniX" && !GameController.rotationNow && !other.GetComponent<CharacterControllerScript>().getIsEnded())
        {
            if (other.GetComponent<CharacterControllerScript>().GetInvincible())
            {
                // _hit stops a second death sequence when several triggers fire before the object
                // is gone.
                if (!_hit)
                {
                    FXDead(0.2f);
                    Dead();
                }

            }
            else
            {
                if (!_transparent)
                {
                    gameControllerScript.setCharaIsDead(true);
                    SoundScript.instance.PlaySound("end_failure", 0.25f, 0f, false, 0f);
                }
  
            }
        }

        // Any Trogoglux contact kills the clone after whatever damage it deals, whether or not it
        // is still invincible; only an object named exactly Gamma is spared.
        if (other.tag == "Trogoglux" || other.name == "TriggerGamma")
        {
            if (!_hit)
            {
                if (other.name == "Alpha" || other.name == "Alpha(Clone)")
                {
                    if (!_invincible && !other.GetComponent<AlphaScript>().GetCooldownDamage())
                    {
                        other.GetComponent<AlphaScript>().TakeDamage();
                    }
                }

                if (other.name == "Beta")
                {
                    if (!_invincible && !other.GetComponent<BetaScript>().GetCooldownDamage())
                    {
                        other.GetComponent<BetaScript>().LoseHealth();
                    }
                }

                if (other.name == "TriggerGamma")
                {
                    if (!_invincible && other.transform.parent.GetComponent<GammaScript>() != null)
                    {
                        if(!other.transform.parent.GetComponent<GammaScript>().GetDamaged())
                        {
                            other.transform.parent.GetComponent<GammaScript>().TakeDamage();
                            foreach (Collider2D coli in GetComponents<Collider2D>())
                            {
                                Destroy(coli);
                            }
                        }
                    }

                }

                if (other.name != "Gamma")
                {
                    FXDead(0.2f);
                    Dead();
                }
            }
        }

        // The other object's parent collider is kept solid while that object is below this clone
        // and ignored otherwise; OnTriggerStay2D repeats this so the choice follows movement.
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), true);
            }

        }


    }


    /// <summary>
    /// With its colliders and Rigidbody2D gone, the clone no longer collides or moves by physics,
    /// while its visuals stay for the 0.5 s of CooldownDeath.
    /// </summary>
    public void Dead()
    {
        _hit = true;
        GetComponent<CharacterControllerScript>().KillFantomes();
        Destroy(GetComponent<CharacterControllerScript>());

        foreach (Collider2D coli in GetComponents<Collider2D>())
        {
            Destroy(coli);
        }
        Destroy(GetComponent<Rigidbody2D>());

        StartCoroutine(CooldownDeath());
    }

    /// <summary>
    /// Mort is set on the last transform in hierarchy order, which must carry an Animator; vol goes
    /// straight to PlaySound, while the timed explosion passes -1.
    /// </summary>
    public void FXDead(float vol)
    {
        soundScriptPerso.PlaySound(1, vol, 0f, false);
        _particleSpawn.transform.position = new Vector3(transform.position.x, transform.position.y, -5f);
        _particleSpawn.transform.parent = Bibliotheque.bibliotheque["level"].transform;
        _particleSpawn.GetComponent<ParticleSystem>().Play();

        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("Mort", true);
    }

    /// <summary>
    /// Repeats the OnTriggerEnter2D checks on every physics step of overlap. So a vridniX that
    /// turns invincible, or a clone that turns opaque, while already touching still triggers the
    /// outcome.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == 28)
        {
            if (other.transform.position.y < transform.position.y)
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>(), false);
            }
            else
            {
                Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), other.transform.parent.GetComponent<Collider2D>());
            }

        }

        if (other.name == "vridniX" && !GameController.rotationNow && !other.GetComponent<CharacterControllerScript>().getIsEnded())
        {
            if (other.GetComponent<CharacterControllerScript>().GetInvincible())
            {
                if (!_hit)
                {
                    FXDead(0.2f);
                    Dead();
                }

            }
            else
            {
                if (!_transparent)
                {
                    gameControllerScript.setCharaIsDead(true);
                    SoundScript.instance.PlaySound("end_failure", 0.25f, 0f, false, 0f);
                }

            }
        }
    }
    /// <summary>
    /// This path also destroys the particle object, unlike the timed explosion, which leaves it
    /// under the level.
    /// </summary>
    private IEnumerator CooldownDeath()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(_particleSpawn);
        Destroy(gameObject);
    }

    /// <summary>
    /// GammaScript checks this before arming a freshly spawned clone.
    /// </summary>
    public bool GetHit()
    {
        return _hit;
    }

    public void SetTransparent(bool value)
    {
        _transparent = value;
    }
}
