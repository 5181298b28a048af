using UnityEngine;

/*
 *		Script qui gere le fait qu'un element d'editeur est rammasser avec un simple clique 
 *		et suivre la souris tant que le boutton n'est pas relacher
 *		
 */


internal class DragAndDrop : MonoBehaviour
{
	private bool dragging = false;

	private float distance;

    private bool _onElement;

    /// <summary>
    /// Entering a piece with the right button held deletes it, so a sweep erases every piece
    /// crossed. _onSomething is cleared as the piece vanishes under the pointer.
    /// </summary>
    void OnMouseEnter() {                           //On change la valeur de onSomething si la souris entre sur une poignée
        BuildController._onSomething = true;

        _onElement = true;

        if (BuildController._mouse2IsDown) {
            Destroy(this.gameObject);
            BuildController._onSomething = false;
        }
    }

    void OnMouseExit() {                            //On change la valeur de onSomething si la souris sort d'une poignée
        BuildController._onSomething = false;

        _onElement = false;

        // Leaving a piece with the left button held in create mode paints a block at the pointer.
        if (BuildController._type == 1 && BuildController._mouse1IsDown) {
            StartCoroutine(BuildController.CreateBloc2());
        }
    }

	void OnMouseDown()
	{
        // distance is recorded only in move mode; a press in create mode keeps the earlier value.
        if(BuildController._type == -1)
		    distance = Vector3.Distance(transform.position, Camera.main.transform.position);
		dragging = true;
	}

	void OnMouseUp()
	{
		dragging = false;
	}

	void Update()
	{
        if (BuildController._type == -1) {
            if (dragging) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 rayPoint = ray.GetPoint(distance);
                transform.position = rayPoint;

                // Right Control snaps to the 0.5 grid and sets z to 0, as CreateBloc does.
                if (Input.GetKey(KeyCode.RightControl)) {
                    Vector3 posObj = transform.position;

                    transform.position = new Vector3(Mathf.Round(posObj.x / 0.5f) * 0.5f, Mathf.Round(posObj.y / 0.5f) * 0.5f, 0);
                }
            }
        }

        // Covers a right click made while already hovering; OnMouseEnter only sees a button held
        // beforehand.
        if (Input.GetMouseButtonDown(1) && _onElement) {
            Destroy(this.gameObject);
            BuildController._onSomething = false;
        }
    }
}
