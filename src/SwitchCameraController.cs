using UnityEngine;

/// <summary>
/// Holds the index of the camera in use, which the boss reads to pick the matching shield.
/// </summary>
public class SwitchCameraController : MonoBehaviour
{
    public static int indice;
}
