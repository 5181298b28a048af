using UnityEngine;
using UnityEngine.SceneManagement;

/* -- Script Block Save ---
Ce script sert à bloquer la sauvegarde sur les scènes type Level End
*/
public class BlockSave : MonoBehaviour 
{
    void Start()
    {
        // Set on start and never cleared here, so saving stays blocked until other code lowers it.
        DataControl.control._stopSave = true; // On lève le flag comme quoi on ne peut pas sauvegarder
    }

    void Update () {
    }
}
