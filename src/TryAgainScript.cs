using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent flag telling a reloaded level that the player died and is trying again.
/// </summary>
public class TryAgainScript : MonoBehaviour
{
    public static TryAgainScript instance;

    public bool alreadyDead = false;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Cleared once the next level has started loading, so its Start reads a fresh try.
    public IEnumerator setDeadFalse()
    {
        yield return new WaitForSeconds(0.5f);
        alreadyDead = false;
    }

    public void setDeadFalse2()
    {
        alreadyDead = false;
    }
}
