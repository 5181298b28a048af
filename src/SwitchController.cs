using UnityEngine;
using System.Collections.Generic;

/* -- Script Switch ---
Ce script est un manager pour les interrupteurs de l'éditeur
*/

public class SwitchController : MonoBehaviour
{
    /// <summary>
    /// Static, so switches persist across scenes and are shared by every instance.
    /// </summary>
    public static Dictionary<string, bool> interrupteurs = new Dictionary<string, bool>();
                                                                            
    public static void AddSwitch(string key, bool value) // ajout d'un interrupteur
    {
        // Add throws if the key exists.
        interrupteurs.Add(key, value);
    }

    public static void TurnSwitch(string key, bool value) // changement d'état d'un interrupteur
    {
        // Indexer set creates the key when missing, so turning an unknown switch also adds it.
        interrupteurs[key] = value;
    }

    public static void RemoveSwitch(string key) // suppression d'un interrupteur
    {
        interrupteurs.Remove(key);
    }
}
