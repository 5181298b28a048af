using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared spawn limiter: the counter resets 2 s after the most recent spawn attempt.
/// </summary>
public class LimitDoppelgangers : MonoBehaviour
{
    public float _nbDoppelSpawned;
    private float _cooldown;
    private bool _maxSpawn;
    private float _cooldownMax = 2f;

    void Start()
    {

    }

    void Update()
    {
        if (_maxSpawn)
        {
            // Counts the frame's scaled time, so a pause does not run the reset down.
            _cooldown += Time.deltaTime;
            if (_cooldown > _cooldownMax)
            {
                _nbDoppelSpawned = 0;
                _maxSpawn = false;
                _cooldown = 0;
            }
        }
    }

    public void SpawnDoppel()
    {
        _maxSpawn = true;
    }
}
