/*
 * Drives a stationary guard that sweeps back and forth around its starting z rotation and throws a
 * lance at the character when one of two sight rays sees it. FixedUpdate turns the guard 0.75
 * degrees per physics step. When the angle leaves the window of _range degrees either side of the
 * start, StartChangeSens halts the turn and ChangeSens resumes it in the opposite direction one
 * second later. On a sighting the same step sets _shoot, which also halts the sweep, and
 * CalculateAngle hands off to LaunchLance to spawn and push the lance. CooldownShoot then clears
 * _shoot after 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GardeImmobile : MonoBehaviour
{

    private int _state;
    /// <summary>
    /// Sweep direction: 1 or -1 while turning and 0 during the pause at either end; _sensTemp keeps
    /// the paused direction so ChangeSens can reverse it.
    /// </summary>
    private int _sens;
    private int _sensTemp;
    /// <summary>
    /// True from StartChangeSens until ChangeSens finishes, blocking both the rotation and a second
    /// reversal trigger.
    /// </summary>
    private bool _arret;
    public GameObject _base1;
    public GameObject _base2;
    public GameObject _cible1;
    public GameObject _cible2;

    private RaycastHit2D hitvridniX1;
    private RaycastHit2D hitvridniX2;
    public LayerMask whatIsvridniX;

    private GameObject _lance;

    private GameObject character;

    public float _range;
    public float _forceLancer1;
    public float _forceLancer2;

    private Vector3 _cible;

    private bool _shoot;

    private float _rotationDepart;

    private SoundScriptPerso soundScriptPerso;
    // Start is called before the first frame update
    void Start()
    {
        character = Bibliotheque.bibliotheque["character"];
        _sens = 1;
        _lance = Resources.Load("Prefabs/Foes/LanceFleur") as GameObject;
        // Centre of the sweep window, read in the 0 to 360 range Unity uses for euler angles.
        _rotationDepart = transform.localRotation.eulerAngles.z;
        soundScriptPerso = GetComponent<SoundScriptPerso>();
    }

    void FixedUpdate()
    {
        if (!GameController.rotationNow)
        {
            if ((!_arret) && (!_shoot))
            {
                transform.Rotate(new Vector3(0, 0,(_sens)*0.75f));
            }
            // The window lies wholly inside 0..360, so plain comparisons work: with start 90 and
            // range 30, turning stops past 120 going up or below 60 going down.
            if (_rotationDepart > _range  && _rotationDepart < (360f -_range))
            {
                if ((transform.localRotation.eulerAngles.z > _rotationDepart + _range && _sens == 1) || (transform.localRotation.eulerAngles.z < _rotationDepart - _range && _sens == -1 && !_arret))
                {
                    StartChangeSens();
                }
            }
            else if (_rotationDepart >= 0 && _rotationDepart < (360f-_range))
            {
                // The window wraps below 0: start 10 and range 30 cover 340..360 and 0..40, so any
                // reading strictly between 40 and 340 triggers a reversal whatever the direction.
                if (transform.localRotation.eulerAngles.z > _rotationDepart + _range)
                {
                    if (transform.localRotation.eulerAngles.z < (360f - ( _range - _rotationDepart)) && !_arret)
                    {
                        StartChangeSens();
                    }
                }
            }
            else
            {
                // The window wraps above 360: start 350 and range 30 cover 320..360 and 0..20, so
                // a reading between 20 and 320 triggers the reversal.
                if(transform.localRotation.eulerAngles.z > (_rotationDepart + _range) - 360)
                {
                    if(transform.localRotation.eulerAngles.z < _rotationDepart -_range && !_arret)
                    {
                        StartChangeSens();
                    }
                }
            }

            // Each sight ray runs 10 units from a base child toward its target child, limited to
            // whatIsvridniX; only a collider named vridniX counts as a sighting.
            hitvridniX1 = Physics2D.Raycast(_base1.transform.position, _cible1.transform.position - _base1.transform.position, 10, whatIsvridniX);
            hitvridniX2 = Physics2D.Raycast(_base2.transform.position, _cible2.transform.position - _base2.transform.position, 10, whatIsvridniX);

            if ((hitvridniX1 || hitvridniX2))
            {
                if ((hitvridniX1 && hitvridniX1.collider.name == "vridniX") || (hitvridniX2 && hitvridniX2.collider.name == "vridniX"))
                {
                    // A hiding character is ignored, and _shoot allows one throw per cooldown.
                    if ((!character.GetComponent<CharacterControllerScript>().GetHiding() && !_shoot))
                    {
                        _shoot = true;
                        _cible = character.transform.position - transform.position;
                        CalculateAngle(_cible, character);
                        StartCoroutine(CooldownShoot());
                    }
                }
            }
        }
        // Drawn every step, even during rotationNow, so both sight rays show in the Scene view.
        Debug.DrawLine(_base1.transform.position, _cible1.transform.position, Color.blue);
        Debug.DrawLine(_base2.transform.position, _cible2.transform.position, Color.blue);
    }

    private void StartChangeSens()
    {
        _arret = true;
        _sensTemp = _sens;
        _sens = 0;

        StartCoroutine(ChangeSens());
    }

    private IEnumerator CooldownShoot()
    {
        yield return new WaitForSeconds(0.2f);

        _shoot = false;
    }

    private void CalculateAngle(Vector2 velocity, GameObject cible)
    {
        //tir lancer
        float forceFinale = 0;
        float cote1 = Mathf.Abs(velocity.y);
        float cote2 = Mathf.Abs(velocity.x);

        float hypotenuse = Mathf.Sqrt(Mathf.Pow(cote1, (float)2.0) + Mathf.Pow(cote2, (float)2.0));
        // Angle of the aim vector from the vertical, in degrees: for (3, 4) the hypotenuse is 5
        // and asin(0.6) gives about 36.87.
        float angle = 180 / Mathf.PI * Mathf.Asin(cote2 / hypotenuse);

        // The aim point is shifted along x by the character's getSpeedDirection value; the angle
        // above is not recomputed for it.
        _cible = new Vector2(velocity.x + cible.GetComponent<CharacterControllerScript>().getSpeedDirection(), velocity.y);
        forceFinale = _forceLancer1;

        LaunchLance(_cible, angle, forceFinale, 0, gameObject);
    }

    public void LaunchLance(Vector2 cible, float angle, float forcelancer, int rotationlancer, GameObject parent)
    {
        soundScriptPerso.PlaySound(0, 20, 0, true);
        //tir du lancer
        GameObject lanceClone = Instantiate(_lance, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5f), transform.rotation);
        // Instantiate copies the guard's rotation, so scale and rotation are set afresh before the
        // force is applied; the z offset of 5 puts the lance at another depth.
        lanceClone.transform.localScale = new Vector3(1, 1, 1);
        RotateImage(cible, lanceClone, angle);
        lanceClone.GetComponent<Rigidbody2D>().gravityScale = 1;
        lanceClone.GetComponent<Rigidbody2D>().AddForce(CalcDirection(cible) * forcelancer);
        lanceClone.GetComponent<Rigidbody2D>().AddTorque(rotationlancer);
    }

    /// <summary>
    /// Scales the vector so its larger component has magnitude 1: (3, -6) becomes (0.5, -1) and (4,
    /// 1) becomes (1, 0.25), so the force ranges from forcelancer to about 1.41 times it depending
    /// on direction.
    /// </summary>
    private Vector2 CalcDirection(Vector2 cible)
    {
        Vector2 forceFinale;
        forceFinale = new Vector2();
        Vector2 reg = cible;
        if (Mathf.Abs(reg.x) > Mathf.Abs(reg.y))
        {
            forceFinale.x = reg.x / Mathf.Abs(reg.x);
            forceFinale.y = reg.y / Mathf.Abs(reg.x);
        }
        else if (Mathf.Abs(reg.x) <= Mathf.Abs(reg.y))
        {
            forceFinale.x = reg.x / Mathf.Abs(reg.y);
            forceFinale.y = reg.y / Mathf.Abs(reg.y);
        }

        return forceFinale;
    }

    private void RotateImage(Vector2 velocity, GameObject lanceClone, float angle)
    {
        // Rotate is relative, so the inherited rotation is cleared first; each quadrant then adds
        // 90 plus or minus the from-vertical angle, which equals the vector's angle from +x, e.g.
        // (3, 4) gives 53.13 and (-3, -4) gives -126.87. The tests are exclusive, and zero counts
        // as positive.
        lanceClone.transform.localRotation = Quaternion.Euler(0, 0, 0);
        //rotate
        if (velocity.x < 0 && velocity.y >= 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, 90 + angle));
        }
        if (velocity.x >= 0 && velocity.y >= 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, 90 - angle));
        }
        if (velocity.x < 0 && velocity.y < 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 - angle));
        }
        if (velocity.x >= 0 && velocity.y < 0)
        {
            lanceClone.transform.Rotate(new Vector3(0, 0, -90 + angle));
        }
    }

    private IEnumerator ChangeSens() 
    {
        // The guard holds still for this second, then turns the opposite way.
        yield return new WaitForSeconds(1f);

        _sens = -_sensTemp;
        _arret = false;
    }
}
