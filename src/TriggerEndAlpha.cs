/*
 * When the shared "endAlpha" switch turns true, starts a delayed sequence and resets the switch.
 * After one second, the sequence shows the last object in the parent's hierarchy and sets its
 * scenario animation to 2. It also turns on the ExitController and circle collider of the
 * second-to-last object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerEndAlpha : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (SwitchController.interrupteurs.ContainsKey("endAlpha") == true)
        {
            SwitchController.interrupteurs.Remove("endAlpha");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("endAlpha") == true && SwitchController.interrupteurs["endAlpha"] == true)
        {
            // The switch is reset in the same frame, so the coroutine starts once per true value.
            StartCoroutine(StartFollowing());
            SwitchController.TurnSwitch("endAlpha",false);
        }
    }

    IEnumerator StartFollowing()
    {
        yield return new WaitForSeconds(1f);
        // The parent itself is at index 0, so these indices rely on the exit object being
        // second-to-last and the animated sprite being last in hierarchy order.
        transform.parent.gameObject.GetComponentsInChildren<Transform>()[transform.parent.gameObject.GetComponentsInChildren<Transform>().Length-1].gameObject.GetComponent<SpriteRenderer>().enabled = true;
        transform.parent.gameObject.GetComponentsInChildren<Transform>()[transform.parent.gameObject.GetComponentsInChildren<Transform>().Length - 1].gameObject.GetComponent<Animator>().SetInteger("NumAnimScenario", 2);
        transform.parent.gameObject.GetComponentsInChildren<Transform>()[transform.parent.gameObject.GetComponentsInChildren<Transform>().Length - 2].gameObject.GetComponent<ExitController>().enabled = true;
        transform.parent.gameObject.GetComponentsInChildren<Transform>()[transform.parent.gameObject.GetComponentsInChildren<Transform>().Length - 2].gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
}
