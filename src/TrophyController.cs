using UnityEngine;

/* -- Script Trophy ---
Ce script contrôle le contenu du LevelEnd
*/

public class TrophyController : MonoBehaviour
{
    public GameObject _trophies; // Les médailles
    public Sprite _spriteVide; // Médaille vide
    void Start()
    {
        // Starts at 1 to skip the parent; child i maps to trophy i-1, and _trophiesFind needs that
        // many entries.
        for (int i = 1; i < _trophies.GetComponentsInChildren<Transform>().Length; i++)
        {
            if (!DataControl.control._trophiesFind[i - 1]) { // Si obtenue on affiche la médaille sinon celle de base
                _trophies.GetComponentsInChildren<Transform>()[i].GetComponentInChildren<SpriteRenderer>().sprite = _spriteVide;
            }
        }
    }

    void Update()
    {

    }
}
