/*
 * A projectile that keeps a fixed velocity, reflects off colliders tagged "Walls" or "Moving", and
 * embeds in the collider it hits on its fourth impact, tagged "Plant". OnTriggerEnter2D records
 * the velocity before impact, OnCollisionEnter2D mirrors it along the contact normal, and
 * FixedUpdate reapplies _velocity each step. ChangeState turns the shot into a stationary ball and
 * removes it from AlphaScript._missiles. A static counter lets only the first conversion sound in
 * each 0.05-second window play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouncingShots : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every shot; ResetSound returns it to 0.
    /// </summary>
    private static int valueMaxSound = 0;

    private Vector2 _velocityCollide;
    private Vector2 _velocity;

    /// <summary>
    /// Counts down once per wall impact: 4 → 3 → 2 → 1 bounce, and the impact that reaches 0 plants
    /// the shot.
    /// </summary>
    private int compteurExplo = 4;
    private Animator anim;

    private GameObject gameController;
    private GameController gameControllerScript;
    public Vector2 _dir;
    public bool _test;

    private bool _isPlanted;
    private bool _isBall;

    private int _numAlpha;

    public GameObject _trigger;

    private SoundScriptPerso soundScriptPerso;

    // Use this for initialization
    void Start()
    {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        // Index 0 is this object, so the sound and the Animator depend on children [2] and [1]
        // keeping their hierarchy order.
        soundScriptPerso = GetComponentsInChildren<Transform>()[2].GetComponent<SoundScriptPerso>();

        anim = GetComponentsInChildren<Transform>()[1].GetComponent<Animator>();

        if (gameControllerScript.numMonde == 4)
        {
            anim.SetInteger("Type", 1);
        }

        if (gameControllerScript.numMonde == 6)
        {
            anim.SetInteger("Type", 2);
        }


        if (_test)
        {
            StartCoroutine(LaunchDirection(_dir));
        }
    }

    public void FixedUpdate()
    {
        // Reapplying the velocity each step holds the speed constant against gravity and impacts.
        // A ball is pinned at zero, and a planted shot is skipped because its counter is 0.
        if (compteurExplo > 0)
        {
            if (_isBall)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = _velocity;
            }
        }
    }




    /// <summary>
    /// Stores _dir immediately, so the trigger fallback has it, and applies it 0.2 s later unless
    /// the shot has become a ball meanwhile.
    /// </summary>
    public IEnumerator LaunchDirection(Vector2 direction)
    {
        _dir = direction;
        yield return new WaitForSeconds(0.2f);
        if (_isBall == false)
            SetDirection(direction);
    }

    IEnumerator ResetSound()
    {
        yield return new WaitForSeconds(0.05f);
        valueMaxSound = 0;
    }


    public void SetDirection(Vector2 direction)
    {
        _velocity = direction;
        RotateImage(_velocity);
    }


    /////////////////////////////////

    // Main method that is used to rotate the bouncy shot relatively to the level's orientation.

    ///////////////////////////////

    private void RotateImage(Vector2 velocity)
    {


        // Starts from the negated level angle, then adds the velocity's angle from vertical.
        if (this != null && this.gameObject != null)
        {

            if (Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z < 91 && Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z > 89)
            {

                this.transform.localRotation = Quaternion.Euler(0, 0, -Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z);

            }
            else
            {

                this.transform.localRotation = Quaternion.Euler(0, 0, -Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z);

            }

            float hypotenuse;
            float longeurY = Mathf.Abs(velocity.y);
            float longeurX = Mathf.Abs(velocity.x);

            hypotenuse = Mathf.Sqrt(Mathf.Pow(longeurY, 2) + Mathf.Pow(longeurX, 2));

            // Angle from vertical: for (3, 4) the hypotenuse is 5 and asin(0.6) ≈ 36.87°. That
            // quadrant rotates by -36.87°, while (-3, -4) rotates by -180 - 36.87 = -216.87°.
            float rotation = Mathf.Rad2Deg * Mathf.Asin(longeurX / hypotenuse);

            if (velocity.x < 0 && velocity.y >= 0)
            {
                transform.Rotate(new Vector3(0, 0, rotation));
            }

            if (velocity.x >= 0 && velocity.y >= 0)
            {
                transform.Rotate(new Vector3(0, 0, -rotation));
            }

            if (velocity.x < 0 && velocity.y < 0)
            {
                transform.Rotate(new Vector3(0, 0, -180 - rotation));
            }

            if (velocity.x >= 0 && velocity.y < 0)
            {
                transform.Rotate(new Vector3(0, 0, 180 + rotation));
            }

        }
    }





    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Walls" || collision.collider.tag == "Moving")
        {

            compteurExplo--;
            anim.SetInteger("CompteurExplo", compteurExplo);

            anim.SetBool("Rebond", true);

            // The contact normal's rounded axis decides the reflection: with _velocityCollide (5,
            // 2) and normal (-1, 0), x flips to give (-5, 2).
            if (collision.contacts != null)
            {
                ContactPoint2D contact = collision.contacts[0];

                if (compteurExplo > 0)
                {
                    if (Mathf.RoundToInt(contact.normal.x) == 1 || Mathf.RoundToInt(contact.normal.x) == -1)
                    {
                        _velocity = new Vector2(-_velocityCollide.x, _velocityCollide.y);
                    }
                    else if (Mathf.RoundToInt(contact.normal.y) == 1 || Mathf.RoundToInt(contact.normal.y) == -1)
                    {
                        _velocity = new Vector2(_velocityCollide.x, -_velocityCollide.y);
                    }

                    // A zero reflected velocity would leave the shot stuck, so it is destroyed
                    // instead.
                    if (_velocity.x == 0 && _velocity.y == 0)
                    {
                        Destroy(this.gameObject);
                    }
                    else RotateImage(_velocity);
                }
                else
                {
                    // Planting removes the physics body and collider and parents the shot to the
                    // hit collider so it moves with it. It then snaps to the contact point and
                    // turns by the normal; these tests use exact normal values, unlike the rounded
                    // ones above.
                    _isPlanted = true;
                    soundScriptPerso.PlaySound(1, 0.25f);
                    Destroy(GetComponent<Rigidbody2D>());
                    gameObject.layer = 16; // PlantBonus
                    Destroy(this.GetComponent<Collider2D>());

                    transform.rotation = new Quaternion();
                    transform.parent = collision.collider.transform;
                    this.transform.tag = "Plant";

                    transform.Rotate(new Vector3(0, 0, Bibliotheque.bibliotheque["level"].transform.rotation.z));
                    transform.position = new Vector3(contact.point.x, contact.point.y, transform.position.z);


                    if (contact.normal.x == 1)
                    {
                        transform.Rotate(new Vector3(0, 0, 270 - Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z));
                    }
                    if (contact.normal.x == -1)
                    {
                        transform.Rotate(new Vector3(0, 0, 90 - Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z));
                    }
                    if (contact.normal.y == 1)
                    {
                        transform.Rotate(new Vector3(0, 0, 0 - Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z));
                    }
                    if (contact.normal.y == -1)
                    {
                        transform.Rotate(new Vector3(0, 0, 180 - Bibliotheque.bibliotheque["level"].transform.localRotation.eulerAngles.z));
                    }
                }
            }
            else
            {
                AlphaScript._missiles.Remove(this.gameObject);
                Destroy(this.gameObject);
            }
        }
    }

    public void CreatePlant()
    {

    }

    /// <summary>
    /// Turns the stored velocity 90° clockwise: (1, 0) becomes (0, -1). The sprite is not
    /// re-rotated here.
    /// </summary>
    public void SetNewVelocity()
    {
        _velocity = Quaternion.Euler(0, 0, -90) * _velocity;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Walls" || other.tag == "Moving")
        {
            // Captured on trigger entry, before the collision response changes the body's
            // velocity; a shot not yet launched falls back to _dir.
            _velocityCollide = GetComponent<Rigidbody2D>().velocity;

            if (_velocityCollide.x == 0 && _velocityCollide.y == 0)
            {
                _velocityCollide = _dir;
            }
        }
    }



    /// <summary>
    /// Runs only once per shot because of _isBall. If three shots convert within 0.05 s, the
    /// counter goes 1, 2, 3 and only the first plays the sound. Collider order decides which
    /// polygon is switched off and which on.
    /// </summary>
    public void ChangeState()
    {
        if (!_isBall)
        {
            if (valueMaxSound < 1)
            {
                soundScriptPerso.PlaySound(0, 0.5f);
            }
            valueMaxSound++;
            StartCoroutine(ResetSound());
            _trigger.GetComponentsInChildren<PolygonCollider2D>()[0].enabled = false;
            _trigger.GetComponentsInChildren<PolygonCollider2D>()[1].enabled = true;
            AlphaScript._missiles.Remove(this.gameObject);
            _isBall = true;
            anim.SetBool("Bonus", true);

        }
    }

    public bool GetIsPlanted()
    {
        return _isPlanted;
    }

    public bool GetIsBall()
    {
        return _isBall;
    }

    public int GetCompteurExplo()
    {
        return compteurExplo;
    }
}
