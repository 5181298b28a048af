using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Routing scene only: it loads the final room if the game is finished, otherwise the ending scene.
/// </summary>
public class EndCreditsController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (DataControl.control._gameFinished)
        {
            // Music starts before the scene changes, so SoundScript must persist across scene
            // loads.
            SoundScript.instance.LaunchMusic("Home", 2, 5, 999, 0, true);
            SceneManager.LoadScene("chambre_final");
        }
        else
        {
            SceneManager.LoadScene("ending");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
