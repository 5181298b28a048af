/*
 * Moves the editor camera exactly one 0.5 step per arrow key press. It shifts the gridOverlay on
 * the same object by the same amount, so the drawn sub-grid stays aligned with the view.
 */
using UnityEngine;

/*
 *		Script pour se déplacer en carré de 0.5 avec les fleches dans l'editeur de niveau
 *		
 */

public class EditorMoveCameraArrows : MonoBehaviour {

    private void Start() {
        
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            // MoveTowards caps the move at 0.5 toward a target one unit away, so each press moves
            // exactly 0.5. GetKeyDown limits this to one step per press.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y, transform.position.z), 0.5f);
            // startX and offsetX both feed gridOverlay's line origins, and shifting both by 0.5
            // moves the horizontal and vertical lines together.
            GetComponent<gridOverlay>().startX -= 0.5f;
            GetComponent<gridOverlay>().offsetX -= 0.5f;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y, transform.position.z), 0.5f);
            GetComponent<gridOverlay>().startX += 0.5f;
            GetComponent<gridOverlay>().offsetX += 0.5f;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), 0.5f);
            GetComponent<gridOverlay>().startY += 0.5f;
            GetComponent<gridOverlay>().offsetY += 0.5f;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.5f);
            GetComponent<gridOverlay>().startY -= 0.5f;
            GetComponent<gridOverlay>().offsetY -= 0.5f;
        }
    }
}
