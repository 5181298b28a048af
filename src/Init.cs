/*
 * On Awake, calls Bibliotheque.EmptyDictionary and then Bibliotheque.fillEmptyDictionary, in that
 * order.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    void Awake()
    {
        Bibliotheque.EmptyDictionary();

        Bibliotheque.fillEmptyDictionary();
    }
}
