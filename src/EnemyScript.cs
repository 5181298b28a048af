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
    /// onlySprite mirrors the x scale alone; otherwise the enemy turns round, sens and scale
    /// together.
    /// </summary>
    public void Flip(bool onlySprite = false)
    {
        if (!onlySprite)
        {
            sens *= -1;
        }
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    // Sets the walking direction and speed; the caller faces the sprite and lifts immobility.
    public void Move(int sens, float speed)
    {
        this.sens = sens;
        maxSpeed = speed;
    }
}
