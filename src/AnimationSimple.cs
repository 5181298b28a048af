using UnityEngine;

/// <summary>
/// Animator holder for a cutscene extra that only plays animations.
/// </summary>
public class AnimationSimple : MonoBehaviour
{
    public Animator anim;
}
