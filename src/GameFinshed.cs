/*
 * Marks the game as finished in the shared save data when its scene starts.
 */
using UnityEngine;

public class GameFinshed : MonoBehaviour
{

    void Start()
    {
        DataControl.control._gameFinished = true;
    }
}
