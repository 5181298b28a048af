/*
 * Moves a camera toward a target position by a fixed step each physics update. It moves either the
 * Transform or, for UI cameras, the RectTransform. MoveCam stores the target and optional
 * follow-up data, then raises one of two flags. FixedUpdate advances the matching position until
 * it is within 0.05 on both x and y, then snaps to the target. If a follow-up was requested,
 * arrival starts the WaitPause coroutine of the CinematicManager on the object named "Manager_"
 * plus the cutscene number.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

//Script pour bouger la camera
public class ActionMoveCamera : MonoBehaviour
{
    private int _numCutscene;
    private GameObject _cible;
    private Vector3 _target;
    private float _time;
    private float _pause;
    private float _step;

    private bool _move;
    private bool _move2;
    private bool _suite;

    void Start()
    {
        _move = false;
        _move2 = false;
    }

    //Deplacement de la camera
    void FixedUpdate()
    {
        // Only x and y are tested against the 0.05 tolerance; z still moves with MoveTowards and
        // is set exactly by the final snap.
        if ((_move && (transform.localPosition.x < _target.x - 0.05f || transform.localPosition.x > _target.x + 0.05f || transform.localPosition.y < _target.y - 0.05f || transform.localPosition.y > _target.y + 0.05f)))
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, _target, _step);
        } else if (_move)
        {
            _move = false;
            // Snapping closes the leftover gap of up to 0.05 that ends the approach.
            transform.localPosition = _target;
            if (_suite)
            {
                StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "MoveCam"));
            }
        }

        //CAMERA UI
        if ((_move2 && (GetComponent<RectTransform>().localPosition.x < _target.x - 0.05f || GetComponent<RectTransform>().localPosition.x > _target.x + 0.05f || GetComponent<RectTransform>().localPosition.y < _target.y - 0.05f || GetComponent<RectTransform>().localPosition.y > _target.y + 0.05f)))
        {
            GetComponent<RectTransform>().localPosition = Vector3.MoveTowards(GetComponent<RectTransform>().localPosition, _target, _step);
        }
        else if (_move2)
        {
            _move2 = false;
            GetComponent<RectTransform>().localPosition = _target;
            if (_suite)
            {
                StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "MoveCam"));
            }
        }
    }

    //Fonction de deplacement
    public void MoveCam(GameObject cible, Vector3 target, float time, GameObject objectTarget = null, bool suite = false, float pause = 0f, int numCutscene = 0, int typeMove = 0)
    {
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;

        if (objectTarget != null)
        {
            _target = new Vector3(objectTarget.transform.position.x, objectTarget.transform.position.y, cible.transform.position.z);
        }
        else
        {
            _target = target;
        }
        _time = time;
        // The step is the distance times 0.02 divided by time, applied once per FixedUpdate. For
        // example, a distance of 10 with time 2 gives 0.1 per update, so arrival takes about 100
        // updates. The distance is measured from localPosition at call time.
        _step = (Vector3.Distance(transform.localPosition, _target) * 0.02f) / _time;

        // typeMove 0 uses the Transform branch; any other value uses the RectTransform branch.
        if (typeMove == 0)
        {
            _move = true;
        } else
        {
            _move2 = true;
        }
        
    }



    /// <summary>
    /// Each frame i grows by deltaTime divided by speed, and i is the largest distance MoveTowards
    /// may cover, so the move speeds up until i reaches 1.
    /// </summary>
    System.Collections.IEnumerator Move(Vector3 target, float speed)
    {
        float i = 0.0f;
        float rate = 1.0f / speed;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, _target, i);
            yield return null;
        }
    }

    [System.Serializable]
    public class MoveCameraData : ActionCinematic
    {
        //variables publiques pour le deplacement de la camera
        public float _time;
        public GameObject _objectTarget;
        public Vector3 _target;

        //Constructeur de l'action
        public MoveCameraData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        //Le lancement de la camera
        public override void Launch()
        {
            // No typeMove is passed, so cutscene moves always take the Transform branch.
            _cible.GetComponent<ActionMoveCamera>().MoveCam(_cible, _target, _time, _objectTarget, _suite, _pause, _numCutscene);
        }
    }
}
