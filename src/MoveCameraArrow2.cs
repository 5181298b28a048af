/*
 * While an arrow key is held, moves the object 0.1 unit per frame toward a point one unit away, so
 * the speed depends on the frame rate. Holding several keys at once combines into diagonal moves.
 * Unlike EditorMoveCameraArrows, it does not move the grid overlay.
 */
using UnityEngine;

/*
 *		Ancien script pour bouger la camera avec les fleches de direction
 *
 *		
 */

public class MoveCameraArrow2 : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        if (Input.GetKey(KeyCode.LeftArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y, transform.position.z), 0.1f);
        }
        if (Input.GetKey(KeyCode.RightArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 0.1f);
        }
        if (Input.GetKey(KeyCode.UpArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), 0.1f);
        }
        if (Input.GetKey(KeyCode.DownArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.1f);
        }
	}
}
