using UnityEngine;

/// <summary>
/// A parallax layer of "ParallaxDecors": after a level rotation it turns to the new quarter
/// (rotationState 0 to 3) so the decor stays upright on screen.
/// </summary>
public class ParallaxBackground : MonoBehaviour
{
    public void UpdateParallax(int rotationState)
    {
        transform.localRotation = Quaternion.Euler(0, 0, -90 * rotationState);
    }
}
