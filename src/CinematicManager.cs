using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// It contains all the actions in the different gameObject of the scene
/// </summary>
public class CinematicManager : MonoBehaviour {

    public int numCutscene;

    /// <summary>
    /// List with the list of actions or each index
    /// </summary>
    private ArrayList[] grpAction;
    /// <summary>
    /// List of all list of actions are launch after an action not trigger or an action with trigger
    /// </summary>
    public ArrayList[] grpOtherActions;

    private bool lastActionEnded;
    /// <summary>
    /// begin the action
    /// </summary>
    private bool go;
    private int cpt = -1;
    public int cpt2 = -1;
    private ActionManager actionManager;
    /// <summary>
    /// Is the player skipping the scene
    /// </summary>
    private bool _skipping;
    /// <summary>
    /// Color action
    /// </summary>
    public static bool _skipFade;

    // Use this for initialization
    void Start () {
        //initialize grpAction 
        //we search the max ordre
        int maxOrdre = 0;
        int maxOrdreNotTrigger = 0;
        actionManager = GameObject.Find("Actions_" + numCutscene.ToString()).GetComponent<ActionManager>();
        // Non-trigger actions set the size of grpAction and trigger actions the size of
        // grpOtherActions; ordre values index those arrays, so gaps give empty groups.
        for (int i = 0; i < actionManager.getListAllActions().Count; i++)
        {
            if (!(actionManager.getListAllActions()[i] as ActionCinematic)._trigger)
            {
                if ((actionManager.getListAllActions()[i] as ActionCinematic)._ordre > maxOrdre)
                    maxOrdre = (actionManager.getListAllActions()[i] as ActionCinematic)._ordre;
            }
            else
            {
                if ((actionManager.getListAllActions()[i] as ActionCinematic)._ordre > maxOrdreNotTrigger)
                    maxOrdreNotTrigger = (actionManager.getListAllActions()[i] as ActionCinematic)._ordre;
            }
        }
        //object of the max ordre size
        grpAction = new ArrayList[maxOrdre + 1];

        //add the object in the the object of the object Cinematic
        for (int i = 0; i < maxOrdre + 1; i++)
        {
            grpAction[i] = new ArrayList();
            for (int j = 0; j < actionManager.getListAllActions().Count; j++)
            {
                if (!(actionManager.getListAllActions()[j] as ActionCinematic)._trigger && (actionManager.getListAllActions()[j] as ActionCinematic)._ordre == i)
                    grpAction[i].Add(actionManager.getListAllActions()[j]);
            }
        }
        // grpOtherActions is only filled here; its actions are launched from elsewhere.
        grpOtherActions = new ArrayList[maxOrdreNotTrigger+1];

        for (int i = 0; i < grpOtherActions.Length; i++)
        {
            grpOtherActions[i] = new ArrayList();
            for (int j = 0; j < actionManager.getListAllActions().Count; j++)
            {
                if ((actionManager.getListAllActions()[j] as ActionCinematic)._trigger && (actionManager.getListAllActions()[j] as ActionCinematic)._ordre == i)
                    grpOtherActions[i].Add(actionManager.getListAllActions()[j]);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

        // SetGo resets cpt to -1, so this launches group 0.
        if (go)
        {
            go = false;
            cpt++;
            // An empty group launches nothing and nothing calls SetLastActionEnded, so the
            // sequence stalls there.
            foreach (ActionCinematic action in grpAction[cpt])
            {
                action.Launch();
            }
        }

        // Each finished action advances one group; after the last group cpt equals
        // grpAction.Length and this stops.
        if (lastActionEnded && cpt < grpAction.Length)
        {
            lastActionEnded = false;
            cpt++;
            if (cpt < grpAction.Length)
            {
                foreach (ActionCinematic action in grpAction[cpt])
                {
                    // While _skipFade is set, groups are passed over without launching their
                    // actions.
                    if (!_skipFade)
                        action.Launch();
                }
                if (_skipping)
                    _skipping = false;
            }
        }
    }

    /// <summary>
    /// When it's set true it launches the next list of Action
    /// </summary>
    /// <param name="value"></param>
    public void SetLastActionEnded(bool value, string thename = "default")
    {
        lastActionEnded = value;
    }

    /// <summary>
    /// launch the next list of actions
    /// </summary>
    /// <param name="pause"></param>
    /// <returns></returns>
    public IEnumerator WaitPause(float pause, string name = "default", bool skipping = false)
    {
        if(skipping)
            _skipping = skipping;
        yield return new WaitForSeconds(pause);
        // While a skip is pending, only the skipping wait may advance the sequence; ordinary waits
        // that finish then are ignored.
        if (_skipping && skipping || !_skipping)
            SetLastActionEnded(true, name);
    }

    /// <summary>
    /// Go
    /// </summary>
    public void SetGo()
    {
        cpt = -1;
        go = true;
    }

    /// <summary>
    /// Get the stage player are
    /// </summary>
    /// <returns></returns>
    public int Getcpt()
    {
        return cpt;
    }

    /// <summary>
    /// Set the stage
    /// </summary>
    /// <param name="value"></param>
    public void Setcpt(int value)
    {
        cpt = value;
    }

    /// <summary>
    /// Get number of of action
    /// </summary>
    /// <returns></returns>
    public int GetNbActions()
    {
        return grpAction.Length;
    }
}
