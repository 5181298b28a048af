/*
 * Grows a freshly spawned foe from half scale by 0.05 per physics step, about ten steps, then
 * fixes it at full size. It then sets AlphaScript's maxSpeed to 3 and starts its Depart animation.
 * IsDead asks the Beta parent, when present, to restart spawning.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TrogoSpawned : MonoBehaviour
{
    private bool _growing;
    private float _valueScale = .5f;
    [HideInInspector]
    public GameObject _betaParent;

    void Start()
    {
        _growing = true;
    }

    private void FixedUpdate()
    {
        if (_growing)
        {
            _valueScale += .05f;

            transform.localScale = new Vector3(_valueScale, _valueScale, 1);
            if (_valueScale > 1)
            {
                transform.localScale = new Vector3(1, 1, 1);
                _growing = false;
                GetComponent<AlphaScript>().maxSpeed = 3f;
                GetComponent<AlphaScript>().anim.SetBool("Depart", true);
            }
        }
    }

    public void IsDead()
    {
        if(_betaParent != null && _betaParent.GetComponent<BetaScript>() != null)
        {
            StartCoroutine(_betaParent.GetComponent<BetaScript>().StartSpawn());
        }
    }

}
