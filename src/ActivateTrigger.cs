/*
 * Keeps a target object and a flag; Activate turns the given object's 2D collider on or off.
 */
using UnityEngine;

public class ActivateTrigger : MonoBehaviour {
    public GameObject _cible;
    public bool _activate;

    private void Activate(GameObject cible = null, bool activate = true)
    {
        cible.GetComponent<Collider2D>().enabled = activate;
    }
}
