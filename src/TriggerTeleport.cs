/*
 * When _declencheur enters, sets _cible's position relative to its parent to _newPos; any other
 * collider is ignored.
 */
using UnityEngine;

public class TriggerTeleport : MonoBehaviour
{

    public GameObject _cible;
    public GameObject _declencheur;
    public Vector3 _newPos;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == _declencheur)
            _cible.transform.localPosition = _newPos;
    }
}
