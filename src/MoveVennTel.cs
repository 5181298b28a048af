/*
 * Slides a character (_cible) up into view or down out of view for cutscenes, a fixed amount per
 * frame in Update, with offsets measured from where Move found it. The last Transform returned by
 * GetComponentsInChildren carries the Animator and SpriteRenderer, whose "Expression" value
 * follows the motion and which are shown on entry and hidden on exit. When _suite is set,
 * finishing starts WaitPause on the matching CinematicManager.
 */
using UnityEngine;

/// <summary>
/// Move Venn or Tel on the screen
/// </summary>
public class MoveVennTel : MonoBehaviour {

    /// <summary>
    /// number of cutscene develop in narator
    /// </summary>
    private int _numCutscene;
    /// <summary>
    /// Local position captured by Move; both phases measure against it.
    /// </summary>
    private Vector3 startPos = new Vector3();
    /// <summary>
    /// is the perso in this script Tel or Venn
    /// </summary>
    public GameObject _cible;
    private bool _moveIn;
    private bool _moveOut;
    /// <summary>
    /// is their an other action after the move
    /// </summary>
    private bool _suite;
    /// <summary>
    /// Marks that the motion has turned back, so the first test is skipped from then on.
    /// </summary>
    private bool _adjust;
    /// <summary>
    /// pause after action
    /// </summary>
    private float _pause;

	// Use this for initialization
	void Start () {
        _moveIn = false;
        _moveOut = false;
        _adjust = false;
	}
	
	// Update is called once per frame
	void Update () {

        if (_moveIn)
        {
            _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 0);
            // Rises 0.25 per frame until at least 3 above start, then steps back 0.05 at a time
            // until 2.9 or lower, then finishes: from 0 that is 12 steps up to 3.0 and two steps
            // back to about 2.9.
            if(_cible.transform.localPosition.y - startPos.y < 3 && !_adjust)
                _cible.transform.Translate(new Vector3(0,0.25f, 0));
            else if(_cible.transform.localPosition.y - startPos.y > 2.9f)
            {
                _adjust = true;
                _cible.transform.Translate(new Vector3(0, -0.05f, 0));
            }
            else if (_adjust)
            {
                _adjust = false;
                _moveIn = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause));
            }
        }

        if (_moveOut)
        {
            _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 2);
            // Lifts 0.05 per frame to 0.2 above start, then drops 0.35 per frame until 3 or more
            // below it: from 0.2 that takes 10 drops, ending near -3.3.
            if (_cible.transform.localPosition.y - startPos.y < 0.2f && !_adjust)
                _cible.transform.Translate(new Vector3(0, 0.05f, 0));
            else if (_cible.transform.localPosition.y - startPos.y > -3)
            {
               
                _adjust = true;

                _cible.transform.Translate(new Vector3(0, -0.35f, 0));

            }
            else if(_adjust)
            {
                _adjust = false;
                // On exit the child is hidden and the character is placed at the fixed local spot
                // (2.5, -4, 5).
                _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().enabled = false;
                _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().enabled = false;
                _cible.transform.localPosition = new Vector3(2.5f, -4f, 5);
                _moveOut = false;
                if (_suite)
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause));
            }
        }
	}

    /// <summary>
    /// A null cible keeps the last _cible. The direction flags are set as opposites, so a new call
    /// replaces any running move.
    /// </summary>
    public void Move(int numCutscene = 0, bool apparition = true, bool suite = false, float pause = 0, GameObject cible = null)
    {
        if (cible != null)
            _cible = cible;
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;
        if (apparition)
        {
            _cible.gameObject.SetActive(true);
            _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().enabled = true;
        }
        _moveIn = apparition;
        _moveOut = !apparition;
        // Taken at every call, so each move is relative to the character's current spot.
        startPos = _cible.transform.localPosition;
        _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().enabled = true;
        if(_moveIn)
            _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 1);
        else
        {
            _cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 2);
        }
    }

    [System.Serializable]
    public class MoveVennData : ActionCinematic
    {
        public bool _comeIn;
        public MoveVennData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            // Passes no cible, so the target is whatever _cible already holds.
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveVennTel>().Move(_numCutscene, _comeIn, _suite, _pause);
        }
    }
}
