/*
 * Unity component holding a single public usable flag, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonScript : UnityEngine.MonoBehaviour {

    public bool usable;
}
