/*
 * Animates a target object's local scale toward _targetScale over _time seconds. ChangeScale
 * records the start scale and a fixed per-step increment, then FixedUpdate adds that increment
 * each physics step until the elapsed time passes _time.
 */
using UnityEngine;

/* -- Script Scale ---
Ce script gère le changement d'echelle progressif.
*/

public class ScaleController : MonoBehaviour
{
    public GameObject _cible; // Objet cible de l'animation
    public Vector3 _targetScale; // Nouvelle echelle
    private bool _change; // Declenche le changement
    private float _newValueX;
    private float _newValueY;
    private float _newValueZ;
    public float _time; // duree de l'animation
    private float _timeScaling;
    private float _diffScaleX;
    private float _diffScaleY;
    private float _diffScaleZ;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if (_change)
        {
            _newValueX += _diffScaleX;
            _newValueY += _diffScaleY;
            _newValueZ += _diffScaleZ;
            _cible.transform.localScale = new Vector3(_newValueX, _newValueY, _newValueZ);
            _timeScaling += Time.fixedDeltaTime;
            // The strict comparison keeps scaling until the accumulated time exceeds _time, not
            // when it equals it.
            if (_timeScaling > _time)
            {
                _change = false;
            }
        }
    }

    void Update()
    {
    }


    //Redefinition de l'echelle
    public void ChangeScale()
    {
        _change = true;
        _timeScaling = 0f;
        _newValueX = _cible.transform.localScale.x;
        _newValueY = _cible.transform.localScale.y;
        _newValueZ = _cible.transform.localScale.z;
        // Per-step increment assuming 0.02 s per step. For example, x going from 1 to 3 with _time
        // 1 gives (3-1)*0.02/1 = 0.04 per step. _time must be non-zero.
        _diffScaleX = (_targetScale.x - _newValueX)*0.02f / _time;
        _diffScaleY = (_targetScale.y - _newValueY)*0.02f / _time;
        _diffScaleZ = (_targetScale.z - _newValueZ)*0.02f / _time;
    }
}
