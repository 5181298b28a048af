/*
 * Gives _cible a one-off physics push for a cutscene: it clears the velocity, turns on simulation,
 * adds a force and a torque, and can tell the CinematicManager to continue after a pause.
 * MovePhysicalData is the step that calls it.
 */
using UnityEngine;

public class MovePhysical : MonoBehaviour {

   
    private GameObject _cible;
    private Vector2 _target;
    private float _forceX;
    private float _forceY;
    private float _rotation;
    private bool _suite;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void MovePhysic(int numCutscene, GameObject cible, Vector2 target, float forceX, float forceY, float rotation, bool suite = false, float pause = 0)
    {
        _cible = cible;
        _suite = suite;
        _cible.GetComponent<Rigidbody2D>().velocity = new Vector2();
        cible.GetComponent<Rigidbody2D>().simulated = true;
        // When both target coordinates differ from -99, each factor scales the offset to the
        // target, e.g. a target 4 units right with forceX 10 gives a force of 40; if either is -99
        // the factors are the raw force.
        Vector2 dif = new Vector2(target.x - _cible.transform.position.x, target.y - _cible.transform.position.y);
        if (target.x != -99 && target.y != -99)
            _cible.GetComponent<Rigidbody2D>().AddForce(new Vector2(dif.x * forceX, dif.y * forceY));
        else
            _cible.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY));
        // A nonzero rotation removes all Rigidbody2D constraints so the torque can turn the body.
        if (rotation != 0)
        {
            _cible.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        }
            
        _cible.GetComponent<Rigidbody2D>().AddTorque(rotation);
        // The pause starts at once, not when the motion ends.
        if (_suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "movephysic"));
    }

    [System.Serializable]
    public class MovePhysicalData : ActionCinematic
    {
        public MovePhysicalData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public float _forceX;
        public float _forceY;
        public float _rotation;
        public Vector2 _target;
        
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MovePhysical>().MovePhysic(_numCutscene, _cible, _target, _forceX, _forceY, _rotation, _suite, _pause);
        }


    }
}
