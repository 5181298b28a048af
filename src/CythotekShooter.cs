/*
 * Every second, aims each object in _cythoteks at _cible: it sets animation state 5 on its
 * GardeMobile and passes the offset to CalculateAngle, then starts the coroutine again so it
 * repeats while this component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CythotekShooter : MonoBehaviour {

    public GameObject[] _cythoteks;
    public GameObject _parentLance;
    public GameObject _cible;
    private Vector3 _cibleVector;


	// Use this for initialization
	void Start () {
        StartCoroutine(Shoot());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(1);
        for(int i = 0;i < _cythoteks.Length;i++)
        {
            _cibleVector = _cible.transform.position - _cythoteks[i].transform.position;
            _cythoteks[i].GetComponent<GardeMobile>().anim.SetInteger("NumAnimScenario", 5);
            _cythoteks[i].GetComponent<GardeMobile>().CalculateAngle(_cibleVector, false);
        }
        StartCoroutine(Shoot());

    }
}
