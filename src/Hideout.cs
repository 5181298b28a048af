/*
 * Stores one public flag, _occupied, for other scripts to read or set.
 */
using UnityEngine;

public class Hideout : MonoBehaviour {
    public bool _occupied;
}
