/*
 * Runs the lance trial of the final fight. A speaker shows a line of dialogue, a random pattern of
 * fake lances rises as a warning, and then real lances are spawned in their place and fired.
 * LaunchPattern calls itself once per round and counts rounds in _numDialogue. That count also
 * picks the dialogue line and shortens the pause between rounds. After nine rounds it shows a
 * tenth line and activates the cinematic object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.Audio;
using System.Collections.Generic;

/// <summary>
/// BigLanceNaqqController permet de gïŋ―rer les lances las du dernier combat
/// </summary>
public class BigLanceNaqqController : MonoBehaviour {

    public GameObject[] _sourcesTir;
    public Pattern[] _patterns;
    [System.Serializable]
    public class Pattern
    {
        public GameObject[] _myArray;
        public float _speed;
    }
    private GameObject lance_prefab;
    private GameObject lance_clone;
    private int valueRandom;
    public Canvas _canvasvridniVIII;
    public GameObject _targetvridniVIII;
    public GameObject _cinematic;
    private GameObject _vridniVIII;
    private int _numDialogue;
    private float valueWait = 3.5f;

    void Awake()
    {
        lance_prefab = Resources.Load("Prefabs/Foes/BigLanceNaqq") as GameObject;
    }
    void Start()
    {
        lance_clone = new GameObject();
        _vridniVIII = _targetvridniVIII.transform.parent.gameObject;
        StartCoroutine(LaunchDialog());
        StartCoroutine(LaunchPattern(1));

    }
    void Update()
    {
    }
    void GoPattern(int value)
    {
        SoundScript.instance.PlaySound("lanceLaunch", 0.5f);
        foreach (GameObject lance in _patterns[value]._myArray)
        {
            // Each real lance copies the fake's position and rotation, and BigLanceNaqq takes its
            // flight direction from that rotation. Parenting it to the fake's parent keeps it in
            // the same hierarchy.
            lance_clone = Instantiate(lance_prefab, lance.transform.position, lance.transform.rotation);
            lance_clone.transform.parent = lance.transform.parent;
            // The hide coroutine runs on this controller, so the fake snaps away and later slides
            // back while the real lance flies.
            StartCoroutine(lance.GetComponent<FakeLanceNaqq>().HideLance());
            lance_clone.GetComponent<BigLanceNaqq>().LaunchLance(_patterns[value]._speed);
        }
        
    }
    private IEnumerator LaunchPattern(int value = 0)
    {
        if (value == 1)
        {
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(LaunchDialog());
        }
        // The pause shrinks as rounds pass: 3.5 s at first, 2.5 s from the fifth round, and 1.5 s
        // from the seventh.
        if (_numDialogue == 4)
        {
            valueWait = 2.5f;
        }
        if (_numDialogue == 6)
        {
            valueWait = 1.5f;
        }
        valueRandom = Random.Range(0, _patterns.Length);
        if (_numDialogue <9)
        {
            if (value != 1)
            {
                yield return new WaitForSeconds(valueWait);
            }
            SoundScript.instance.PlaySound("lanceReady");
            foreach (GameObject _lance in _patterns[valueRandom]._myArray)
            {
                _lance.GetComponent<FakeLanceNaqq>().ShowLance();
            }
            yield return new WaitForSeconds(1.5f);
            GoPattern(valueRandom);
            _numDialogue++;
            StartCoroutine(LaunchPattern(0));
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            _cinematic.SetActive(true);
        }
    }
    private IEnumerator LaunchDialog()
    {
        _canvasvridniVIII.enabled = true;
        _canvasvridniVIII.transform.position = new Vector3(_targetvridniVIII.transform.position.x, _targetvridniVIII.transform.position.y, _targetvridniVIII.transform.position.z - 5);
        _canvasvridniVIII.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue("5_csfbEpreuveLance_" + _numDialogue.ToString());
        // GetComponentsInChildren lists the object's own Transform first, so index 1 is the first
        // child, whose Animator drives the mouth. WaitBouche sets it back to 0 after one second.
        _vridniVIII.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);
        StartCoroutine(WaitBouche(_vridniVIII, 1f));
        SoundScript.instance.PlaySound("vridniVIIIVoice");
        yield return new WaitForSeconds(2f);
        _canvasvridniVIII.enabled = false;
    }
    private IEnumerator WaitBouche(GameObject obj, float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        obj.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }
}
