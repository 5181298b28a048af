/*
 * Moves a spinning projectile at the fixed velocity direction, which SetDirection can change.
 * Touching a Player-tagged collider kills the character and removes the projectile, and touching a
 * Plant-tagged one just removes it. It removes itself after 40 seconds, retrying every 2 seconds
 * while GameController.rotationNow is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    public Vector2 direction;
    GameObject gameController; // GameObject responsable du jeu
    GameController gameControllerScript; // Script de gameController
    SoundScript soundScript;

    // Use this for initialization
    void Start()
    {
        // On trouve le script du Jeu
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        StartCoroutine(DestroyProjectile(40));
    }

    void FixedUpdate()
    {
        // While rotationNow is set, the velocity is not rewritten and is left to the physics
        // engine.
        if (!GameController.rotationNow)
        {
            GetComponent<Rigidbody2D>().velocity = direction;
        }

        // Spins 3 degrees every physics step, whatever its velocity.
        GetComponent<Transform>().Rotate(0, 0, 3);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.tag == "Player")
        {
            gameControllerScript.setCharaIsDead(true);
            soundScript.PlaySound("end_failure", 0.25f, 0, false);
            Destroy(this.gameObject);
        }

        if (other.tag == "Plant")
        {
            Destroy(this.gameObject);
        }
    }

    public void SetDirection(Vector2 vectorValue)
    {
        direction = vectorValue;
    }

    /// <summary>
    /// Destroys the object after value seconds, unless a rotation is in progress; in that case it
    /// checks again every 2 seconds.
    /// </summary>
    System.Collections.IEnumerator DestroyProjectile(int value)
    {
        yield return new WaitForSeconds(value);
        if (!GameController.rotationNow)
        {
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(DestroyProjectile(2));
        }
    }
}
