/*
 * Calls BarreCSScript.GoAppear or GoDisappear as one cutscene step. ActionBarreCSData.Launch
 * reaches ApparitionBarre through the "cinematicScripts" object in Bibliotheque.bibliotheque.
 */
using UnityEngine;

public class ActionBarreCS : MonoBehaviour
{

    /// <summary>
    /// When apparition is false, which is the default, the GoDisappear branch runs. When suite is
    /// set, the manager's WaitPause starts on this component with the label "actionBarre".
    /// </summary>
    public void ApparitionBarre(int numCutscene = 0, bool apparition = false, bool suite = false, float pause = 0)
    {
        if (apparition)
        {
            BarreCSScript.GoAppear();
        }
        else
        {
            BarreCSScript.GoDisappear();
        }
        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "actionBarre"));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Serializable]
    public class ActionBarreCSData : ActionCinematic
    {
        public bool _apparition;
        public ActionBarreCSData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionBarreCS>().ApparitionBarre(_numCutscene, _apparition, _suite, _pause);
        }
    }

}
