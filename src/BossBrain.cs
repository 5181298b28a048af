using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;


// Script du cerveau (BOSS)
public class BossBrain : MonoBehaviour
{
    // Variables public
    public GameObject tir;
    public GameObject prefire;

    public float speed = 4;
    public float _tailleShot = 40;
    public float _tailleShot2 = 40;
    public float timeLoad = 0.1f;
    public float timeShoot = 0.01f;

    private bool _cooldownScale;
    private bool _cooldownPrefire;
    private bool _dontstop;

    private float _newScaleX = 1;
    private float _newScaleX2;

    private Vector3 _trajectoire;
    private Vector3 _cibleFixed;

    public GameObject _originTir;
    public GameObject _cibleTir;
    public bool _shootOK;
    public bool _moveOK;
    public GameObject _sourceMove;
    public bool _stopShoot;

    public GameObject _oeil2;

    public bool _once;
    private int sensSpeed = 1;
    private GameObject character;


    // Use this for initialization
    void Start()
    {
        // On arrete le son du séisme car jsute avant augmentation du royaume
        SoundScript.instance.StopSound("earthshakeLoop", 0.1f);

        character = Bibliotheque.bibliotheque["character"];
        if(_shootOK)
        {
            // Passing -1 selects the default 1.5 second delay in Shoot, so the first charge starts
            // 1.5 s after Start when shooting is already enabled.
            StartCoroutine(Shoot(-1));
        }
    }

    // A chaque update
    void FixedUpdate()
    {
        // Si le cerveau peut shooter...
        if(_shootOK)
        {

            // Si on a finit de shooter, on arrete le tir
            if (_cooldownScale)
            {
                

                // The beam shrinks along x by timeShoot per physics step; with 0.01 from a scale
                // of 1 it lasts about 100 fixed steps before it is hidden.
                tir.transform.localScale = new Vector3(_newScaleX, _tailleShot2, 1);
                _newScaleX -= timeShoot;

                // The check reads the scale written just above, so the beam is hidden one step
                // after _newScaleX goes negative, and x is clamped to 0 rather than left negative.
                if (tir.transform.localScale.x < 0)
                {
                    tir.transform.localScale = new Vector3(0, _tailleShot2, 1);
                    prefire.transform.localScale = new Vector3(0, _tailleShot, 1);
                    tir.GetComponent<SpriteRenderer>().enabled = false;
                    tir.GetComponent<Collider2D>().enabled = false;
                    _cooldownScale = false;
                    _newScaleX = 1;

                    _oeil2.GetComponent<SpriteRenderer>().enabled = false;
                    // This is the only place that re-arms the loop: a new charge starts only after
                    // a beam has fully shrunk, unless _once is set or the game has ended.
                    if (!_once && GameController.end == false)
                    {
                        StartCoroutine(Shoot());
                    }
                }
            }

            // Si le cerveau est pas supprimé, on préanime le tir
            if (GameController.end == false && _cooldownPrefire)
            {
                // The target point was frozen when the charge began, so only the origin's motion
                // changes the aim while charging.
                _trajectoire = _cibleFixed - _originTir.transform.position; 

                RotateImage(_trajectoire);

                prefire.transform.localScale = new Vector3(_newScaleX2, _tailleShot, 1);
                // The charge grows by timeLoad per physics step; with 0.1 it passes 1 after about
                // 10 fixed steps, then the beam fires.
                _newScaleX2 += timeLoad;

                if (prefire.transform.localScale.x > 1)
                {
                    prefire.transform.localScale = new Vector3(1, _tailleShot, 1);
                    _cooldownPrefire = false;
                    _newScaleX2 = 0;
                    prefire.GetComponent<SpriteRenderer>().enabled = false;
                    tir.GetComponent<SpriteRenderer>().enabled = true;
                    tir.GetComponent<Collider2D>().enabled = true;

                    // The beam is placed where the charge sprite sits so it starts from the same
                    // muzzle point.
                    tir.transform.position = prefire.transform.position;
                    _cooldownScale = true;
                    // On arrete le son préparation et on joue le son tir
                    SoundScript.instance.StopSound("aspirationBeam", 0);
                    SoundScript.instance.PlaySound("laserBeam", 2, 0, false);
                }
            }
        }

        // Si y a pas de tir, tu fais rien
        else
        {
            _oeil2.GetComponent<SpriteRenderer>().enabled = false;
        }

        // S'il peut bouger, tu bouges
        if (GameController.end == false && character != null)
        {
            if (_moveOK)
            { 
                    if (sensSpeed == 1)
                    {
                        // The 2 unit margin lets the boss overshoot the player before turning, so
                        // it sweeps back and forth past them instead of stopping on top of them.
                        if (_sourceMove.transform.position.x > character.transform.position.x + 2 && !_dontstop)
                        {
                            sensSpeed *= -1;
                        }
                    }
                    if (sensSpeed == -1)
                    {
                        if (_sourceMove.transform.position.x < character.transform.position.x - 2 && !_dontstop)
                        {
                            sensSpeed *= -1;
                        }
                    }
                // Vertical velocity is forced to 0 every step, so the boss only slides
                // horizontally.
                GetComponent<Rigidbody2D>().velocity = new Vector2(sensSpeed * speed, 0);
                }
            // Sinon tu bouges pas
            else
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Fonction de prétir et le tir
    /// </summary>
    /// <returns></returns>
    IEnumerator Shoot(float value = -1)
    {
        // -1 is a sentinel meaning "use the default wait"; any other value, including 0, is used
        // as the delay in seconds.
        if (value != -1)
        {
            yield return new WaitForSeconds(value);

        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }

        if (!_shootOK)
        {
            yield break;
        }

        SoundScript.instance.PlaySound("aspirationBeam", -1, 0, false);
    _oeil2.GetComponent<SpriteRenderer>().enabled = true;

        // On prend la cible qu'on a choisit
        _cibleFixed = _cibleTir.transform.position;

        // Equation trajectoire
        _trajectoire = _cibleFixed - _originTir.transform.position;

        // On oriente le tir vers la cible
        RotateImage(_trajectoire);

        // On remet la taille du bloc tir
        tir.transform.localScale = new Vector3(1, _tailleShot2, 1);
        // Setting this flag hands the charge animation over to FixedUpdate, which fires the beam
        // when the charge is full.
        _cooldownPrefire = true;
        prefire.GetComponent<SpriteRenderer>().enabled = true;

    }

    /// <summary>
    /// Cooldown du collider
    /// </summary>
    /// <returns></returns>
    IEnumerator CooldownCollider()
    {
        yield return new WaitForSeconds(0.1f);
        tir.GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// il fait tourner son tireur (le tir tourne aussi à l'intérieur du tireur)
    /// </summary>
    private void RotateImage(Vector2 velocity)
    {
        // The rotation is reset first because Rotate is relative; without it each aim would add to
        // the last one.
        _originTir.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // The angle comes from asin of |x| over the hypotenuse, so it lies between 0 and 90
        // degrees and each branch places it in its quadrant. Example: (1, 1) gives 45, rotated by
        // 90 - 45 = 45.
        float o = Mathf.Abs(velocity.y);
        float v = Mathf.Abs(velocity.x);
        // A zero vector (target on the origin) gives h = 0 and asin(NaN), so the rotation becomes
        // NaN.
        float h = Mathf.Sqrt(Mathf.Pow(o, 2) + Mathf.Pow(v, 2));
        float differenceAngle = Mathf.Rad2Deg * Mathf.Asin(v / h);
        if (velocity.x < 0 && velocity.y >= 0)
        {
            _originTir.transform.Rotate(new Vector3(0, 0, 90 + differenceAngle));
        }
        if (velocity.x >= 0 && velocity.y >= 0)
        {
            _originTir.transform.Rotate(new Vector3(0, 0, 90 - differenceAngle));
        }
        if (velocity.x < 0 && velocity.y < 0)
        {
            _originTir.transform.Rotate(new Vector3(0, 0, -90 - differenceAngle));
        }
        if (velocity.x >= 0 && velocity.y < 0)
        {
            _originTir.transform.Rotate(new Vector3(0, 0, -90 + differenceAngle));
        }
    }


    /// <summary>
    /// Fonction Update du Boss
    /// </summary>
    /// <param name="value"></param>
    public void StartBrain(int value)
    {
        // 0 starts movement and shooting, 1 keeps only movement and stops turning at the player, 2
        // re-enables shooting without starting a charge, 3 stops shooting, 4 fires one charge
        // after 1 s.
        switch (value)
        {
            case 0:
                _moveOK = true;
                SoundScript.instance.PlaySound("earthshakeLoop", 0.25f, 0.5f, false);
                _shootOK = true;
                StartCoroutine(Shoot());

                break;
            // Garde que le mouvement, plus de tir
            case 1:
                _moveOK = true;
                SoundScript.instance.PlaySound("earthshakeLoop", 0.25f, 0.5f, false);
                _shootOK = false;
                StopShoot();
                // Once set, _dontstop is never cleared here, so the boss stops reversing near the
                // player and keeps going in its current direction.
                _dontstop = true;
                break;

            // Début de tir mais attendre le premier cadenas
            case 2:
                _shootOK = true;
                // Case 2 does not start a coroutine, so firing resumes only when something calls
                // Shoot, for example through case 4.
                _stopShoot = false;
                break;
            // Arrêt du tir
            case 3:
                _shootOK = false;
                StopShoot();
                break;

            case 4:
                shootEnd();
                break;
        }
    }
    /// <summary>
    /// Fonction stopshoot
    /// </summary>
    private void StopShoot()
    {
        StopAllCoroutines();
        _cooldownPrefire = false;
        _cooldownScale = false;
        _newScaleX = 1;
        _newScaleX2 = 0;
        prefire.GetComponent<SpriteRenderer>().enabled = false;
        SoundScript.instance.StopSound("aspirationBeam", 0);
        tir.GetComponent<Collider2D>().enabled = false;
        tir.transform.localScale = new Vector3(0, _tailleShot2, 1);
        prefire.transform.localScale = new Vector3(0, _tailleShot, 1);
        tir.GetComponent<SpriteRenderer>().enabled = false;

        // The eye is hidden after 1 s rather than at once, so it stays visible briefly after the
        // beam is cut.
        StartCoroutine(CooldownOeil());
    }

    /// <summary>
    /// Fonction Cooldown de l'oeil
    /// </summary>
    /// <returns></returns>
    IEnumerator CooldownOeil()
    {
        yield return new WaitForSeconds(1);
        _oeil2.GetComponent<SpriteRenderer>().enabled = false;

    }

    /// <summary>
    /// Fonction permettant unlaser de démarrer
    /// </summary>
    public void shootEnd()
    {
        _shootOK = true;
        StartCoroutine(Shoot(1));
    }
}
