/*
 * When the game is marked finished, shows the second pause panel instead of the first.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PauseController : MonoBehaviour
{
    public GameObject _pause1;
    public GameObject _pause2;
    void Start()
    {
        if (DataControl.control._gameFinished)
        {
            _pause1.SetActive(false);
            _pause2.SetActive(true);
        }

    }

}
