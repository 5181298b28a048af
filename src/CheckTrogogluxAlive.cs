/*
 * Every three seconds of physics time, tests whether any collider in _whatIsTrogoglux overlaps the
 * circle of _triggerCercle. When none does, it activates _startCS and stops checking. A found
 * overlap resets the timer for another three seconds.
 */
using UnityEngine;

public class CheckTrogogluxAlive : MonoBehaviour
{

    private bool _check;
    private float _timeCheck;
    private float _timeCheckMax = 3;
    public GameObject _startCS;
    public GameObject _triggerCercle;
    public LayerMask _whatIsTrogoglux;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (!_check)
        {
            _timeCheck += Time.fixedDeltaTime;
            if (_timeCheck > _timeCheckMax)
            {
                _check = true;
                _timeCheck = 0;
                CheckTrog();
            }
        }
    }

    public void CheckTrog()
    {
        bool _troggoExpected = false;

        // Uses the collider's raw radius, with no scaling by the object's transform and no
        // collider offset.
        if (Physics2D.OverlapCircle(_triggerCercle.transform.position, _triggerCercle.GetComponent<CircleCollider2D>().radius, _whatIsTrogoglux))
        {
            _troggoExpected = true;
        }

        if(_troggoExpected == false)
        {
            _startCS.SetActive(true);
        }
        else
        {
            _check = false;
            _timeCheck = 0;
        }
    }

    public void OnTriggerStay2D(Collider2D other)
    {

    }
}
