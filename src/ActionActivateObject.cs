/*
 * Shows or hides a GameObject as one cutscene step. ActionActivateObjectData holds the settings,
 * and its Launch calls ActivateObject on the component found through the "cinematicScripts" entry
 * of Bibliotheque.bibliotheque.
 */
using UnityEngine;

public class ActionActivateObject : MonoBehaviour
{
    private GameObject _cible;
    private bool _activate;

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A null cible skips SetActive. When suite is set, the WaitPause coroutine of the object named
    /// "Manager_" plus numCutscene (for example "Manager_2") runs on this component.
    /// </summary>
    public void ActivateObject(int numCutscene, GameObject cible = null, bool activate = false, bool suite = false, float pause = 0)
    {
        if (cible != null)
        {
            cible.SetActive(activate);
        }
        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "activate"));
        }

    }

    [System.Serializable]
    public class ActionActivateObjectData : ActionCinematic
    {
        public bool _activate;
        public ActionActivateObjectData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionActivateObject>().ActivateObject(_numCutscene, _cible, _activate, _suite, _pause);
        }
    }
}
