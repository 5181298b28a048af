using System.Collections;
using UnityEngine;

/// <summary>
/// Animated zoom of a camera's orthographic size: after delay, zoom true brings the camera in by
/// distance over duration, false takes it out.
/// </summary>
public class CameraZoom : MonoBehaviour
{
    public void Zoom(GameObject cible, float distance, float duration, float delay, bool zoom, bool suite = false, float pause = 0f, int numCutscene = 0)
    {
        StartCoroutine(Zooming(cible.GetComponent<Camera>(), zoom ? -distance : distance, duration, delay, suite, pause, numCutscene));
    }

    IEnumerator Zooming(Camera cam, float change, float duration, float delay, bool suite, float pause, int numCutscene)
    {
        yield return new WaitForSeconds(delay);
        float end = cam.orthographicSize + change;
        // One step per 0.02 s, as the other camera steps.
        int steps = Mathf.Max(1, Mathf.RoundToInt(duration / 0.02f));
        float step = change / steps;
        for (int i = 0; i < steps; i++)
        {
            cam.orthographicSize += step;
            yield return new WaitForSeconds(0.02f);
        }
        cam.orthographicSize = end;
        if (suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "Zoom"));
    }

    [System.Serializable]
    public class ZoomCameraData : ActionCinematic
    {
        public float _distance;
        public float _duration;
        public float _delay;
        public bool _zoom;

        public ZoomCameraData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            _cible.GetComponent<CameraZoom>().Zoom(_cible, _distance, _duration, _delay, _zoom, _suite, _pause, _numCutscene);
        }
    }
}
