/*
 * Waits _timeWaitMax seconds, then plays the explosion sound, enables the explosion's collider and
 * grows its sprite every physics step until the scale passes 30, when the sprite is hidden and the
 * bomb destroyed.
 */
using UnityEngine;

public class BombeMayo : MonoBehaviour {

    public GameObject _explosion;
    private bool _explode;
    private float _newValue;
    private float _timeWait;
    public float _timeWaitMax;
    private bool _waiting = true;

    // Use this for initialization
    void Start() {

    }

    void FixedUpdate() {
        if (_explode)
        {
            // Growth counts steps, not seconds: starting from 0 at 0.25 per step, the scale first
            // exceeds 30 on step 121 (30.25).
            _newValue += 0.25f;
            _explosion.transform.localScale = new Vector3(_newValue, _newValue, 1);
            if (_newValue > 30f)
            {
                _explode = false;
                _explosion.GetComponent<SpriteRenderer>().enabled = false;
                Destroy(gameObject);
            }
        }
        if (_waiting)
        {
            _timeWait += Time.fixedDeltaTime;
            if (_timeWait > _timeWaitMax)
            {
                _explode = true;
                SoundScript.instance.PlaySound("bombexplosion");
                _explosion.GetComponent<CircleCollider2D>().enabled = true;
                
                _waiting = false;

            }
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
