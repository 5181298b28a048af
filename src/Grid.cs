/*
 * Draws scene-view gizmo lines around the current camera: a horizontal line every height units and
 * a vertical line every width units, each spanning -30 to 30 in world space.
 */
using UnityEngine;

/*
 *		Script pour faire aparaitre les lignes indicatrice des tuiles dans l'editeur
 *		
 */

public class Grid : MonoBehaviour {

    public Transform tilePrefab;    //plus utilisé lol
    public TileSet tileSet;         //idem
    public float width = 100;
    public float height = 100;
    public Color color = Color.white;

    void OnDrawGizmos() {
        Vector3 position = Camera.current.gameObject.transform.position;

        Gizmos.color = color;
        for (float y = position.y - 30; y < position.y + 30; y += height) {
            // Floor snaps each line to a multiple of the spacing; for example, height 2 and y 3.4
            // give a line at 2.
            Gizmos.DrawLine(new Vector3(-30, Mathf.Floor(y / height) * height, 0), new Vector3(30, Mathf.Floor(y / height) * height, 0));
        }
        for (float x = position.x - 30; x < position.x + 31; x += width) {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width, -30, 0), new Vector3(Mathf.Floor(x / width) * width, 30, 0));
        }
    }
}
