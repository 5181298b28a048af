using UnityEngine;

/// <summary>
/// On "DoubleCameraController": the second camera of the split view. ChangeCam(-1) turns it on,
/// ChangeCam(1) turns it off.
/// </summary>
public class DoubleCameraScript : MonoBehaviour
{
    public GameObject _secondCamera;

    public void ChangeCam(int value)
    {
        _secondCamera.GetComponent<Camera>().enabled = value < 0;
    }
}
