/*
 * Moves the warning lances that preview a pattern. ShowLance slides a lance toward _posShow at
 * 0.02 per frame. HideLance snaps it to _posHide and, half a second later, slides it back at 0.01
 * per frame to the local position recorded in Start. Each flag clears itself on arrival.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// FakeLanceNaqq permet de gïŋ―rer les fausse lance
/// </summary>
public class FakeLanceNaqq : MonoBehaviour
{
    private bool _hide;
    private bool _show;
    private Vector3 _posDepart;
    public Vector3 _posHide;
    public Vector3 _posShow;

    // Use this for initialization
    void Start ()
    {
        _posDepart = this.transform.localPosition;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_hide)
        {
            this.transform.localPosition = Vector3.MoveTowards(transform.localPosition, _posDepart, 0.01f);
            if (transform.localPosition == _posDepart)
            {
                _hide = false;
            }
        }
        if (_show)
        {
            this.transform.localPosition = Vector3.MoveTowards(transform.localPosition, _posShow, 0.02f);
            if (transform.localPosition ==  _posShow)
            {
                _show = false;
            }
        }
	}
    public IEnumerator HideLance()
    {
        this.transform.localPosition = _posHide;
        yield return new WaitForSeconds(0.5f);
        _hide = true;
    }
    public void ShowLance()
    {
        _show = true;
    }
}
