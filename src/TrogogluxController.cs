using UnityEngine;
using UnityEngine.Events;

/* -- Script Trogoglux ---
Ce script gère le compteur de trogoglux
*/

public class TrogogluxController : MonoBehaviour
{
    public int _nbTrogoglux;     // Nb de trogoglux marchants
    public GameObject _startCutscene; // Le trigger de cutscene

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DecreaseNumber()
    {
    }

    public void UpdateNumber()
    {
        // Counts all active objects tagged Trogoglux in the scene, not a running tally.
        _nbTrogoglux = GameObject.FindGameObjectsWithTag("Trogoglux").Length;
        // The cutscene trigger turns on only when none remain.
        if (_nbTrogoglux == 0 && _startCutscene != null) {
            _startCutscene.SetActive(true);
        }
    }
}
