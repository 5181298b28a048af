/*
 * Drives one falling missile. After Move, it slides down 0.2 units per physics step while the
 * _ombre sprite fades in. When it touches a collider tagged Player or Walls, it shakes the camera,
 * plays a sound for its type and grows _explosion until the scale passes 2.5. It then hides its
 * sprite, disables its colliders and destroys itself one second later. Every physics step, two
 * downward raycasts keep _ombre on the ground below. The spawner calls SetTypeMissile and then
 * Move; Move also fetches the sound component that Explode uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileFall : MonoBehaviour
{
    public LayerMask _whatIsGround;
    public LayerMask _whatIsPlayer;

    public GameObject _ombre;
    private RaycastHit2D hit1, hit2, hitvridniX1, hitvridniX2;
    private Vector2 _posOmbre;

    private bool _move;
    private bool _explode;
    public GameObject _explosion;
    private float _newValue;
    private float _newAlpha;
    public GameObject _fxExplo;

    private GameObject _visuel;

    public int _typeMissile;
    public Sprite _imgNewMissile;

    private SoundScriptPerso soundScriptPerso;



    // Use this for initialization
    void Start ()
    {
        
        // Takes the last Transform in the depth-first child list as the sprite object, so this
        // depends on the prefab's hierarchy order.
        _visuel = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].gameObject;

    }

    void FixedUpdate ()
    {

        if (_move)
        {
            // The target is recomputed 20 units below each step, so the missile always moves
            // exactly 0.2 units down per physics step.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y - 20, transform.position.z), 0.2f);

            if (_newAlpha < 1)
            {
                // Alpha rises 0.05 per step, so it is fully opaque after about 20 steps.
                _newAlpha += 0.05f;
            }

            _ombre.GetComponent<SpriteRenderer>().material.color = new Color(0, 0, 0, _newAlpha);
        }

        if (_explode)
        {
            // Scale grows 0.5 per step: 0.5, 1.0 and so on up to 3.0. The stop check therefore
            // fires on the sixth step.
            _newValue += 0.5f;
            _explosion.transform.localScale = new Vector3(_newValue, _newValue, 1);

            if (_newValue > 2.5f)
            {
                _explode = false;
                _visuel.GetComponent<SpriteRenderer>().enabled = false;
                _explosion.GetComponent<Collider2D>().enabled = false;
                GetComponent<PolygonCollider2D>().enabled = false;
                StartCoroutine(DestroyIt());
            }

        }
        

        // The rays start 0.25 to each side of the centre and reach 20 units down against
        // _whatIsGround only.
        hit1 = Physics2D.Raycast(new Vector2(transform.position.x - 0.25f, transform.position.y), new Vector2(0, -20), 20, _whatIsGround);
        hit2 = Physics2D.Raycast(new Vector2(transform.position.x + 0.25f, transform.position.y), new Vector2(0, -20), 20,_whatIsGround);

        Debug.DrawRay(new Vector2(transform.position.x -0.25f, transform.position.y), new Vector2(0, -20), Color.blue);
        Debug.DrawRay(new Vector2(transform.position.x + 0.25f, transform.position.y), new Vector2(0, -20), Color.blue);

        // The higher of the two hit points is used, so _ombre sits on the upper surface when the
        // missile spans a ledge. Its x is the midpoint of both hits.
        if (hit1.point.y >= hit2.point.y)
        {
            _posOmbre = new Vector2( (hit1.point.x + hit2.point.x) / 2 , hit1.point.y);
        }
        else
        {
            _posOmbre = new Vector2((hit1.point.x + hit2.point.x) / 2, hit2.point.y);
        }

        // Raised by 0.05 and placed at z -1 so it draws in front of the ground.
        _ombre.transform.position = new Vector3(_posOmbre.x, _posOmbre.y + 0.05f, -1);



    }


    private void Update()
    {
        
    }



    IEnumerator DestroyIt()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    void Explode()
    {
        // Type 0 plays sound 0 and type 1 plays sound 1; any other type explodes silently.
        if (_typeMissile == 0)
        {
            soundScriptPerso.PlaySound(0, 0.1f, 0, false);
        }
        else if (_typeMissile == 1)
        {
            soundScriptPerso.PlaySound(1, 0.15f, 0, false);
        }
        
      
        _move = false;
        _explode = true;
        _fxExplo.GetComponent<ParticleSystem>().Play();
        _ombre.SetActive(false);
    }

    public void Move()
    {
        // Child index 3 is fixed by the prefab layout. Explode relies on this reference, so Move
        // must run before any collision.
        soundScriptPerso = GetComponentsInChildren<Transform>()[3].GetComponent<SoundScriptPerso>();
        _move = true;
        soundScriptPerso.PlaySound(2, 0.05f, 0, false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Both the player and walls detonate the missile, and every such contact calls Explode.
        if (other.tag == "Player" || other.tag =="Walls" )
        {
            Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.005f, 0.1f, false, 0);

            Explode();
        }


    }

    public void SetTypeMissile(int i)
    {
        _typeMissile = i;

        if(_typeMissile == 1)
        {
            // Uses the same last-child lookup as Start, so the type-1 sprite can be set right
            // after Instantiate, before Start has run.
            GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().sprite = _imgNewMissile;
        }
    }

    public int GetTypeMissile()
    {
        return _typeMissile;
    }

}
