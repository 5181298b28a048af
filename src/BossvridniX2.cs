/*
 * Counts down a boss's hits and reacts to each one. Hit lowers the count, sets cooldownHit, has
 * the missile controller stop missiles for the new count, and enables the ejector's collider and
 * effector. The last hit adds the finish time to stored data and switches to the cutscene object,
 * while earlier hits show a shield, set animators to hit and run CooldownHit to undo this in
 * stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossvridniX2 : MonoBehaviour
{

    public GameObject _startCS;
    public GameObject _ejector;
    public GameObject[] _shields;
    public GameObject _floor;
    public GameObject _visuel;
    public GameObject _missiles;

    /// <summary>
    /// Hits the boss can take: with 3, the third Hit brings it to 0 and ends the fight.
    /// </summary>
    public int _lifepoints = 3;

    [HideInInspector] public bool cooldownHit = false;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Hit()
    {
        _lifepoints--;
        cooldownHit = true;
        StartCoroutine(GameObject.Find("MissilevridniXController").GetComponent<MissilevridniXController>().StopMissile(_lifepoints));

        // Only exactly zero ends the fight, and this branch never resets cooldownHit.
        if (_lifepoints == 0)
        {
            if (DataControl.control._dicoData.ContainsKey("vridniXFinal_2"))
            {
                // The finish time is rounded to two decimals and is added only if the entry
                // already exists.
                DataControl.control._dicoData["vridniXFinal_2"].Time += (float)System.Math.Round(MissilevridniXController._timeFinish, 2);
            }
            _missiles.SetActive(false);
            _ejector.SetActive(false);
            _floor.SetActive(false);
            _startCS.SetActive(true);
        }
        else
        {
            SoundScript.instance.PlaySound("Toutou_Hurt");
            // The current camera index picks which shield is shown.
            _shields[SwitchCameraController.indice].SetActive(true);

            foreach (Transform element in _visuel.GetComponentsInChildren<Transform>())
            {
                if (element.GetComponent<Animator>() != null)
                {
                    element.GetComponent<Animator>().SetBool("Hit", true);
                }
            }
            StartCoroutine(CooldownHit());
        }

        _ejector.GetComponent<CircleCollider2D>().enabled = true;
        _ejector.GetComponent<AreaEffector2D>().enabled = true;
    }

    private IEnumerator CooldownHit()
    {
        yield return new WaitForSeconds(0.25f);

        foreach (Transform element in _visuel.GetComponentsInChildren<Transform>())
        {
            if (element.GetComponent<Animator>() != null)
            {
                element.GetComponent<Animator>().SetBool("Hit", false);
            }
        }

        // The ejector turns off 0.25 s after the hit, and cooldownHit stays true 0.4 s longer,
        // 0.65 s in all.
        _ejector.GetComponent<CircleCollider2D>().enabled = false;
        _ejector.GetComponent<AreaEffector2D>().enabled = false;

        yield return new WaitForSeconds(0.4f);
        cooldownHit = false;
    }
}
