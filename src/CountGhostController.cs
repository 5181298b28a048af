/*
 * Counts down from _nbGhosts on each DecreaseGhosts call and activates _startCinematic when the
 * count reaches exactly zero.
 */
using UnityEngine;

public class CountGhostController : MonoBehaviour {

    public GameObject _startCinematic;
    public int _nbGhosts = 36;

    public void DecreaseGhosts()
    {
        _nbGhosts--;
        // Calls past zero take the count negative and do not activate the cinematic again.
        if (_nbGhosts == 0)
        {
            LaunchCinematic();
        }
    }

    void LaunchCinematic()
    {
        _startCinematic.SetActive(true);
    }
}
