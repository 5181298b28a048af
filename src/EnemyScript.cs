using UnityEngine;

/// <summary>
/// Base of the walking enemies: the walking direction sens (±1) and speed maxSpeed, the scene
/// objects each one takes in its Start, Flip and Move.
/// </summary>
public class EnemyScript : MonoBehaviour
{
    public int sens;
    public float maxSpeed;
    public float speed;

    [HideInInspector] public GameObject character;
    [HideInInspector] public CharacterControllerScript charaScript;
    [HideInInspector] public GameObject gameController;
    [HideInInspector] public GameController gameControllerScript;
    [HideInInspector] public SoundScript soundScript;

    /// <summary>
    /// Mirrors the x scale; unless onlySprite, sens then follows the new facing (1 faces right,
    /// a positive x scale), so a caller that set sens first and one that turns round both walk
    /// the way the sprite faces.
    /// </summary>
    public void Flip(bool onlySprite = false)
    {
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
        if (!onlySprite)
        {
            sens = theScale.x > 0 ? 1 : -1;
        }
    }

    // Sets the walking direction and speed; the caller faces the sprite and lifts immobility.
    public void Move(int sens, float speed)
    {
        this.sens = sens;
        maxSpeed = speed;
    }
}
