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
            // Accumulates fixedDeltaTime inside Update, so the reset follows the frame count
            // rather than real seconds.
            _cooldown += Time.fixedDeltaTime;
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
