using UnityEngine;

/// <summary>
/// Moves _cible here at scene start when the active checkpoint's number matches _numCheckpoint. The
/// target keeps its own z.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	public GameObject _cible;
	public bool _isCam;
	public float _zoom;
	public bool _scroll;

	public int _numCheckpoint = 1;
    // Start is called before the first frame update
    void Start()
    {
		if (CheckpointController.checkpointControl._checkpoint && CheckpointController.checkpointControl._numCheckpoint == _numCheckpoint)
		{
			_cible.transform.position = new Vector3(transform.position.x, transform.position.y, _cible.transform.position.z);
			if (_isCam)
			{
				_cible.GetComponent<Camera>().orthographicSize = _zoom;
				_cible.GetComponent<SmoothCamera2D>().activeScroll = _scroll;
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
