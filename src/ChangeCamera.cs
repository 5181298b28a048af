/*
 * Turns off the old camera's Camera and any AudioListener, then turns on the new camera's. With
 * suite, it starts the WaitPause coroutine of the cutscene manager named "Manager_" plus the
 * cutscene number. That coroutine runs on this component.
 */
using UnityEngine;

/// <summary>
/// Cutscene step on "CinematicScripts": switches from one camera to another (camera and listener).
/// </summary>
public class ChangeCamera : MonoBehaviour
{
    public void ChangeCameras(int numCutscene, GameObject oldCam, GameObject newCam, bool suite = false, float pause = 0f)
    {
        // The old camera is switched off before the new one is switched on, so passing the same
        // object for both leaves it on.
        SetCamera(oldCam, false);
        SetCamera(newCam, true);
        if (suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "ChangeCamera"));
    }

    void SetCamera(GameObject cam, bool on)
    {
        cam.GetComponent<Camera>().enabled = on;
        if (cam.GetComponent<AudioListener>() != null)
            cam.GetComponent<AudioListener>().enabled = on;
    }

    [System.Serializable]
    public class ChangeCameraData : ActionCinematic
    {
        public GameObject _oldCam;
        public GameObject _newCam;

        public ChangeCameraData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            // This action ignores _cible and goes through the object stored under
            // "cinematicScripts".
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeCamera>().ChangeCameras(_numCutscene, _oldCam, _newCam, _suite, _pause);
        }
    }
}
