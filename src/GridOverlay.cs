/*
 * After the camera renders, draws the sub-grid with immediate-mode GL lines when showSub is on;
 * the H key toggles it. EditorMoveCameraArrows shifts startX/startY and offsetX/offsetY in 0.5
 * steps to keep the grid under the view.
 */
using UnityEngine;


[ExecuteInEditMode]
public class gridOverlay : MonoBehaviour {

    private Color subColor = new Color(0f, 0.5f, 0f, 1f);

    public GameObject plane;


    [SerializeField]
    public bool showSub;

    [SerializeField]
    public float gridSizeX;

    [SerializeField]
    public float gridSizeY;

    [SerializeField]
    public float smallStep;

    public float startX;

    public float startY;

    public float offsetX;

    public float offsetY;

    public Material lineMaterial;

    void Start() {
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.H))
        showSub = !showSub;
    }


    void CreateLineMaterial() {
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
    }

    void OnPostRender() { //when the component has been rendered, call this

        CreateLineMaterial();
        // lineMaterial must be assigned in the inspector, and SetPass must run before GL drawing.
        lineMaterial.SetPass(0);//set the current material
        GL.Begin(GL.LINES);//start drawing lines
        //creating a grid by using lines according the gridsize. Uses the startposition. 
        if (showSub)
        {
            GL.Color(subColor);
            // A step of zero or less would never advance i, so nothing is drawn in that case.
            if (smallStep > 0) {
                // Horizontal lines run from offsetX to offsetX + gridSizeX / 2 at heights startY,
                // startY + smallStep, and so on. With gridSizeX 4 and smallStep 0.5, i takes the
                // values 0 to 2, giving 5 lines.
                for (float i = 0; i <= gridSizeX / 2f; i += smallStep) {
                    GL.Vertex3(offsetX, startY + i, 0);
                    GL.Vertex3(gridSizeX / 2f + offsetX, startY + i, 0);
                }

                for (float i = 0; i <= gridSizeY / 2f; i += smallStep) {
                    GL.Vertex3(startX + i, offsetY, 0);
                    GL.Vertex3(startX + i, gridSizeY / 2f + offsetY, 0);
                }
            }
        }

        GL.End();//end drawing
    }
}
