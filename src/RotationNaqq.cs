/*
 * Every five seconds, while this object or its parent carries an ExitController with a nonzero
 * numberTarget, spawns a pickup effect here, removes it two seconds later, and asks the rotation
 * controller to turn the world in direction sens if a character is registered. Each pass starts
 * the next one, so the loop ends once the count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotationNaqq : MonoBehaviour
{
    private int sens = 1;
    private GameObject rotationController;
    private GameObject prefabExplode;

    void Start()
    {
        rotationController = Bibliotheque.bibliotheque["rotationController"];
        prefabExplode = Resources.Load("Prefabs/FX/sphereRot_ramassage") as GameObject;
        StartCoroutine(StartRotation());
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    IEnumerator StartRotation()
    {

        yield return new WaitForSeconds(5);

        // && binds tighter than ||, so either this object's own ExitController or its parent's is
        // enough.
        if(GetComponent<ExitController>() != null && GetComponent<ExitController>().numberTarget != 0 ||
        transform.parent.GetComponent<ExitController>() != null && transform.parent.GetComponent<ExitController>().numberTarget != 0){

            GameObject clone = Instantiate(prefabExplode, new Vector3( transform.position.x,transform.position.y, 0), transform.rotation);
            // The effect goes under the grandparent, or at the scene root when there is no parent.
            clone.transform.parent = transform.parent != null ? transform.parent.parent : null;

            StartCoroutine(DestroyFX(clone, 2));

            if (Bibliotheque.bibliotheque["character"] != null){
                StartCoroutine(rotationController.GetComponent<RotationController>().Rotation(sens));
            }

            StartCoroutine(StartRotation());

        }
    }


    IEnumerator DestroyFX(GameObject fx, float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(fx);
    }
}
