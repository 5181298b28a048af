/*
 * Marks a point on the ghost's route that fires one scripted action on the Ghost object when the
 * ghost's PointGhost collider reaches it. The static _lastPoint is shared by every point and
 * enforces the order: a point's collider only switches on, and its trigger only acts, once the
 * previous number has fired. SetPoint must be called before this happens. Point 0 resets the
 * sequence.
 */
using UnityEngine;

public class PointInput : MonoBehaviour {

    public static int _lastPoint;

    public GameObject _ghost;
    public int _numAction;
    private int _numPoint;
    private bool _activeCollid;

    //-- Initialisation des variables
    void Start()
    {
        
    }
	void Update ()
    {
	    // For example, after a reset _lastPoint is -1, so only point 0 enables its collider;
	    // firing point 0 then unlocks point 1.
	    if(!_activeCollid && (_lastPoint == _numPoint - 1))
        {
            GetComponent<CircleCollider2D>().enabled = true;
            _activeCollid = true;
        }
	}

    //-- Applique les valeurs à la variable désirée
    public void SetPoint(int numAction, int numPoint)
    {
        _ghost = GameObject.Find("Ghost");
        _numAction = numAction;
        _numPoint = numPoint;
        if(_numPoint == 0)
        {
            // Setting -1 makes point 0 the next one allowed to fire, for every point in the scene.
            _lastPoint = -1;
        }
        
    }

    //-- Effectue une action en fonction du numéro d'action
    public void GoAction()
    {
        // Codes 0 to 3 map to left, right, one-touch and space actions; any other code fires
        // nothing, but the point is still destroyed.
        switch(_numAction)
        {
            case 0:
                _ghost.GetComponent<CharacterControllerScript>().ActionMoveLeft(true);
                break;

            case 1:
                _ghost.GetComponent<CharacterControllerScript>().ActionMoveRight(true);
                break;

            case 2:
                _ghost.GetComponent<CharacterControllerScript>().MoveOneTouch(true);
                break;

            case 3:
                _ghost.GetComponent<CharacterControllerScript>().ActionSpace(true, 0);
                break;
        }

        Destroy(this.gameObject);
    }

    //-- Gestion de la collision entre le fantôme et les points
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "PointGhost" && _lastPoint == _numPoint-1)
        {
            _lastPoint = _numPoint;

            GoAction();
        }
    }

}
