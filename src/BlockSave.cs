using UnityEngine;
using UnityEngine.SceneManagement;

/* -- Script Block Save ---
Ce script sert à bloquer la sauvegarde sur les scènes type Level End
*/
public class BlockSave : MonoBehaviour 
{
    void Start()
    {
        // Set on start and lowered when this scene's object goes away.
        DataControl.control._stopSave = true; // On lève le flag comme quoi on ne peut pas sauvegarder
    }

    void OnDestroy()
    {
        DataControl.control._stopSave = false;
    }

    void Update () {
    }
}
