/*
 * Keeps one persistent checkpoint record across scene loads: the first instance survives, and
 * later copies destroy themselves. After each scene load the surviving instance acts only if a
 * checkpoint was reached. It then marks the restart as a checkpoint restart and reapplies the
 * saved rotation state, the level rotation and the Trogoglux count. Reset clears the record and
 * destroys the object, so the next instance to wake becomes the holder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckpointController : MonoBehaviour {

	public static CheckpointController checkpointControl;

	private GameObject _level;
    public int _numCheckpoint;
	public bool _checkpoint;
	public bool _deadCheckpoint;
    public int _rotationStateCP;
    public int _nbTrogoglux;

    void Awake () 
	{
		if (checkpointControl == null)
        {
            DontDestroyOnLoad(gameObject);
            checkpointControl = this;
        }
        else if (checkpointControl != this)
        {
            Destroy(gameObject);
        }
	}

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Only the registered instance acts, not a duplicate waiting to be destroyed.
        if(checkpointControl == this)
        {
            if (Bibliotheque.bibliotheque.ContainsKey("level"))
            {
                _level = Bibliotheque.bibliotheque["level"];
            }

            if (_checkpoint == true)
            {
                // The StartVia* components read _deadCheckpoint to decide which cinematics run
                // after a restart.
                _deadCheckpoint = true;

                if (Bibliotheque.bibliotheque.ContainsKey("rotationController"))
                {
                    Bibliotheque.bibliotheque["rotationController"].GetComponent<RotationController>().SetRotationState(_rotationStateCP);
                }
                if (GameObject.Find("TrogogluxController") != null)
                {
                    GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>()._nbTrogoglux = _nbTrogoglux;
                }
                if(_level != null)
                {
                    // Each rotation state is a quarter turn clockwise; for example, state 2 gives
                    // Euler z = -180.
                    _level.transform.rotation = Quaternion.Euler(0, 0, -90 * _rotationStateCP);
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Reset()
    {
        _numCheckpoint = 0;
        _checkpoint = false;
        _deadCheckpoint = false;
        // Once destroyed, checkpointControl compares equal to null under Unity's object equality,
        // so a fresh instance can register in Awake.
        Destroy(gameObject);
    }
}
