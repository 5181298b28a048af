/*
 * Spawns moving NPC prefabs at this object's position in a timed chain. Awake loads six prefabs
 * from Resources, and Start begins the SpawnWamni coroutine. Each run instantiates one randomly
 * chosen prefab and sets it moving at a random speed. It then waits _cadence seconds and starts
 * itself again while _nbWamni is below _limit. The counter only grows; nothing here decreases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* -- Script Spawn Wamnis ---
Ce script gère le spawn des wamnis dans le minijeu.
*/

public class SpawnWamnisController : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake; Resources.Load gives null when nothing exists at the path, and the "as
    /// GameObject" cast also gives null for other asset types.
    /// </summary>
    GameObject _hoop1prefab;
    GameObject _hoop2prefab;
    GameObject _megamolonprefab;
    GameObject _cythotekprefab;
    GameObject _babidabouwiprefab;
    GameObject _rouxbotprefab;
    /// <summary>
    /// With 0.05 s and a limit of 50, the fiftieth spawn comes about 49 × 0.05 = 2.45 s after the
    /// first.
    /// </summary>
    public float _cadence = 0.05f; // Intervalle de spawn
    public int _limit = 50; // Nombre de wamnis maximum
    GameObject _wamniClone;
    int _nbWamni; // Nombre de wamnis actuel

    void Awake() // On charge les prefabs dans l'objet
    {
        _hoop1prefab = Resources.Load("Prefabs/NPCs/ManHoop") as GameObject;
        _hoop2prefab = Resources.Load("Prefabs/NPCs/WomanHoop") as GameObject;
        _megamolonprefab = Resources.Load("Prefabs/NPCs/Megamolon") as GameObject;
        _cythotekprefab = Resources.Load("Prefabs/NPCs/Cythotek") as GameObject;
        _babidabouwiprefab = Resources.Load("Prefabs/NPCs/Babidabouwi") as GameObject;
        _rouxbotprefab = Resources.Load("Prefabs/NPCs/Rouxbot") as GameObject;
    }

    void Start()
    {
        // Creates an empty scene object that the first spawn then replaces in this field, so only
        // the latest clone stays referenced.
        _wamniClone = new GameObject();
        StartCoroutine(SpawnWamni());
    }

    void Update()
    {
    }

    IEnumerator SpawnWamni()
    {
        // The int overload excludes the maximum, so rand is 0 to 5, one value per case below.
        int rand = Random.Range(0, 6); // On choisit un Wamni
        // Also the int overload, so the speed is a whole number from 3 to 7 stored as a float.
        float randSpeed = Random.Range(3, 8);  // On choisit sa vitesse
        switch (rand) {
            case 0:
                // Each case instantiates one prefab, clears its immobile state and calls Move(1,
                // speed) on that prefab's own script. The name is then reset to drop Unity's
                // "(Clone)" suffix.
                _wamniClone = Instantiate(_hoop1prefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<HoopScript>().setImmobile(false);
                _wamniClone.GetComponent<HoopScript>().Move(1, randSpeed);
                _wamniClone.name = "ManHoop";
                break;
            case 1:
                _wamniClone = Instantiate(_hoop2prefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<HoopScript>().setImmobile(false);
                _wamniClone.GetComponent<HoopScript>().Move(1, randSpeed);
                _wamniClone.name = "WomanHoop";
                break;
            case 2:
                _wamniClone = Instantiate(_megamolonprefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<MegamolonScript>().setImmobile(false);
                _wamniClone.GetComponent<MegamolonScript>().Move(1, randSpeed);
                _wamniClone.name = "Megamolon";
                break;
            case 3:
                _wamniClone = Instantiate(_cythotekprefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<GardeMobile>().setImmobile(false);
                _wamniClone.GetComponent<GardeMobile>().Move(1, randSpeed);
                _wamniClone.name = "Cythotek";
                break;
            case 4:
                _wamniClone = Instantiate(_babidabouwiprefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<BabidabouwiScript>().setImmobile(false);
                _wamniClone.GetComponent<BabidabouwiScript>().Move(1, randSpeed);
                _wamniClone.name = "Babidabouwi";
                break;
            case 5:
                _wamniClone = Instantiate(_rouxbotprefab, transform.position, new Quaternion()) as GameObject;
                _wamniClone.GetComponent<RouxbotScript>().setImmobile(false);
                _wamniClone.GetComponent<RouxbotScript>().Move(1, randSpeed);
                _wamniClone.name = "Rouxbot";
                break;
        }
        // Counts spawns, not living NPCs, so destroyed ones still count toward _limit.
        _nbWamni++; // On augmente le nombre temporaire
        yield return new WaitForSeconds(_cadence);
        // The check runs after the wait, so a _limit of 0 or 1 still produces exactly one spawn.
        // Each further spawn starts a fresh coroutine.
        if (_nbWamni < _limit) { // Si on est en dessous de la limite, on re lance le spawn
            StartCoroutine(SpawnWamni());
        }
    }
}
