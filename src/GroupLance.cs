/*
 * Fires a group's lances at the character. When the trigger collider named "ancetre" enters, the
 * group removes its own PolygonCollider2D so this happens once. ShootLance then walks _naqqs one
 * every 0.1 s, aiming each lance from its current position. CalculateAngle turns the aim vector
 * into an angle from vertical and, for shots close to horizontal, raises the aim and picks the
 * second force.
 */
using UnityEngine;
using System.Collections;

public class GroupLance : MonoBehaviour
{

    public GameObject[] _naqqs;
    public float _forceLancer1;
    public float _forceLancer2;
    private float _forcelancer;
    public int _rotationLancer;
    private Vector3 _cible;
    private float _angle;
    private int compteur = 0;
    float dif;
    void Start()
    {
        foreach (GameObject naqq in _naqqs)
        {
            // The last Transform found in each hierarchy gets the PrepareLaunch flag on its
            // Animator.
            naqq.GetComponentsInChildren<Transform>()[naqq.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetBool("PrepareLaunch", true);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "ancetre" && other.isTrigger)
        {
            Destroy(GetComponent<PolygonCollider2D>());
            StartCoroutine(ShootLance(other.gameObject));
        }
    }
    void CalculateAngle(Vector2 velocity, GameObject cible)
    {
        float yval = Mathf.Abs(velocity.y);
        float xval = Mathf.Abs(velocity.x);
        float r = Mathf.Sqrt(Mathf.Pow(yval, 2) + Mathf.Pow(xval, 2));
        // Angle from the vertical in degrees, from 0 to 90 in every quadrant: (1,1) gives 45. A
        // zero vector divides 0 by 0 and gives NaN.
        float angleNord = Mathf.Asin(xval / r) * Mathf.Rad2Deg;
        _angle = angleNord;
        dif = Mathf.Abs(Mathf.Abs(velocity.x) - Mathf.Abs(velocity.y));
        if (velocity.x > 0 && velocity.y > 0)
        {
            // Example: (10,2) gives about 78.7, and 90 minus that is 11.3 < 20. With dif = 8, the
            // aim becomes (19,18) with _forceLancer2.
            if (90 - angleNord < 20)
            {
                _cible = new Vector2(velocity.x + 1 + dif, velocity.y + 8 + dif);
                _forcelancer = _forceLancer2;
            }
            else
            {
                // _cible already equals velocity here, as set by ShootLance, so only y rises by
                // dif.
                _cible = new Vector2(_cible.x, _cible.y + dif);
                _forcelancer = _forceLancer1;
            }
        }
        if (velocity.x <= 0 && velocity.y > 0)
        {
            if (-90 + angleNord > -20)
            {
                _cible = new Vector2(velocity.x - 1 - dif, velocity.y + 8 + dif);
                _forcelancer = _forceLancer2;
            }
            else
            {
                _cible = new Vector2(_cible.x, _cible.y + dif);
                _forcelancer = _forceLancer1;
            }
        }
        if (velocity.x <= 0 && velocity.y <= 0)
        {
            _cible = new Vector2(_cible.x , _cible.y );
            _forcelancer = _forceLancer1;
        }
        if (velocity.x > 0 && velocity.y <= 0)
        {
            _cible = new Vector2(_cible.x, _cible.y);
            _forcelancer = _forceLancer1;
        }


    }

    private IEnumerator ShootLance(GameObject cible)
    {
        // A missing or finished naqq is skipped but still counted, so the next one fires after the
        // same delay.
        if (_naqqs[compteur] != null && !_naqqs[compteur].GetComponent<NaqqScript>().getIsEnded())
        {
            _cible = cible.transform.position - _naqqs[compteur].transform.position;
            CalculateAngle(_cible, cible);
            _naqqs[compteur].GetComponent<NaqqScript>().LaunchLance(_cible, _angle, _forcelancer, _rotationLancer, this.gameObject);
        }
        compteur++;
        yield return new WaitForSeconds(0.1f);
        if (compteur < _naqqs.Length)
        {
            StartCoroutine(ShootLance(cible));
        }
    }
}
