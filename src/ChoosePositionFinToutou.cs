using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Check if there's garbage in the 4 child. If there's not find the empty one and place the trigger & mayonez on it.
/// </summary>
public class ChoosePositionFinToutou : MonoBehaviour {

    public GameObject[] tabChildren;
    public Vector3[] tabEmplacement;
    public GameObject zone;
    public GameObject mayonez;
    private Vector3 emplacementFinal;
    private bool[] tabPlaceClear;
    private bool positionChosen;

	// Use this for initialization
	void Start () {
        tabPlaceClear = new bool[4];
        for (int i = 0; i < tabPlaceClear.Length; i++)
        {
            tabPlaceClear[i] = true;
        }
        positionChosen = false;

        if (SwitchController.interrupteurs.ContainsKey("choosePortal"))
        {
            SwitchController.interrupteurs.Remove("choosePortal");
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (SwitchController.interrupteurs.ContainsKey("choosePortal") && SwitchController.interrupteurs["choosePortal"])
        {
            StartCoroutine(ChoosePosition());
            SwitchController.TurnSwitch("choosePortal", false) ;
        }
	}

    /// <summary>
    /// If a child is fill this script will know it.
    /// </summary>
    /// <param name="child">Index of the filled child</param>
    public void GetChildTrigger(int child)
    {
        // Children are numbered from 1, so child 1 clears slot 0; an index above 4 throws.
        tabPlaceClear[child-1] = false;
    }

    IEnumerator ChoosePosition()
    {
        int i = 0;
        // Children are shown first so their triggers can report garbage during the 0.25 second
        // wait before a slot is picked.
        for (int j = 0; j < 4; j++)
        {
            tabChildren[j].SetActive(true);
        }

        yield return new WaitForSeconds(0.25f);

        // Takes the first clear slot in index order. If none is clear, emplacementFinal keeps its
        // previous value, the zero vector at first use.
        while (i < 4 && !positionChosen)
        {
            if (tabPlaceClear[i])
            {
                emplacementFinal = tabEmplacement[i];
                positionChosen = true;
            }
            i++;
        }

        zone.transform.position = emplacementFinal;
        // The mayonez keeps its own depth and only takes x and y.
        mayonez.transform.position = new Vector3(emplacementFinal.x, emplacementFinal.y, mayonez.transform.position.z);
    }
}
