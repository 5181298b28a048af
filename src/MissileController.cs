/*
 * Rains MissileMayonez missiles from 7 units above the camera around the player, on two
 * independent fixed-step timers: a side shot every _timeSideMax seconds and a middle shot every
 * _timeMiddleMax seconds. All shots share the _state sign, so successive shots alternate between
 * the left and right of the player. A missile is spawned only inside an x window that depends on
 * the current type, and it is parented under _parent. StartMissile turns firing on or off, and
 * ChangeTypeMissile sets the type given to each new missile.
 */
using UnityEngine;

public class MissileController : MonoBehaviour
{
    public GameObject _parent;
    private GameObject _player;
    private GameObject _cam;
    GameObject missile_prefab;
    GameObject missile_clone;

    private bool _shoot;
    /// <summary>
    /// Sign multiplier, -1 or 1. It flips after every shot, side or middle, even when the shot is
    /// discarded.
    /// </summary>
    private int _state = -1;
    private int _typeMissile;

    private float _timeSide;
    public float _timeSideMax = 0.3f;
    private float _timeMiddle;
    public float _timeMiddleMax = 0.8f;

	// Use this for initialization
	void Awake ()
    {
        missile_prefab = Resources.Load("Prefabs/Foes/MissileMayonez") as GameObject;
    }

    void Start()
    {
        _player = Bibliotheque.bibliotheque["character"];
        _cam = Camera.main.gameObject;
        _shoot = true;
    }

    void FixedUpdate ()
    {
        if (_shoot)
        {
            if (_timeSide < _timeSideMax)
            {
                _timeSide += Time.fixedDeltaTime;
            }
            else
            {
                Shoot(false);
                _timeSide = 0;
            }

            if (_timeMiddle < _timeMiddleMax)
            {
                _timeMiddle += Time.fixedDeltaTime;
            }
            else
            {
                Shoot(true);
                _timeMiddle = 0;
            }

        }

    }

    private void Update()
    {
        
    }

    void Shoot(bool middle)
    {
        Vector3 _newPos;

        if (!middle)
        {
            // Side shots land 5 to 10 units from the player, e.g. player x 2, _state -1 and a roll
            // of 3 give x -6. Middle shots land 0 to 5 units away.
            _newPos = new Vector3(_player.transform.position.x + (5 + Random.Range(0f, 5f)) * _state, _cam.transform.position.y + 7);
        }
        else
        {
            _newPos = new Vector3(_player.transform.position.x + Random.Range(0f, 5f) * _state, _cam.transform.position.y + 7);
        }
    

        // && binds tighter than ||, so the upper limit on x is 14 for type 0 and 18 for type 1.
        // Any other type never spawns.
        if (_newPos.x < 14 && _typeMissile ==0 || _typeMissile == 1 && _newPos.x < 18 ) 
        {
            if (_newPos.x > -14.25f)
            {
                missile_clone = Instantiate(missile_prefab, _newPos, new Quaternion());
                missile_clone.transform.parent = _parent.transform;
                missile_clone.GetComponent<MissileFall>().SetTypeMissile(_typeMissile);
                missile_clone.GetComponent<MissileFall>().Move();
            }
            
        }

        _state *= -1;
    }

    public void ChangeTypeMissile(int i)
    {
        _typeMissile = i;
    }
    public void StartMissile(bool value)
    {
        _shoot = value;
    }


}
