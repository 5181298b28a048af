using UnityEngine;

/// <summary>
/// On "ZoomController": once _nextZoom is asked, the main camera zooms out at _speed until its
/// size reaches _zoomMax.
/// </summary>
public class ZoomController : MonoBehaviour
{
    public float _zoomMax = 8f;
    public bool _nextZoom = false;
    public float _speed = 1f;

    void Update()
    {
        if (_nextZoom)
        {
            Camera cam = Camera.main;
            cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, _zoomMax, _speed * Time.deltaTime);
            if (cam.orthographicSize == _zoomMax)
            {
                _nextZoom = false;
            }
        }
    }
}
