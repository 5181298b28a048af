/*
 * Starts a cinematic step when a given object, matched by reference or by name, enters this
 * trigger. _checkpoint sets when it is armed: 0 only on a normal run, 1 only after a checkpoint
 * restart, 2 always, 3 only after a restart from checkpoint _numCheckpoint. dejaFait makes it fire
 * once unless _redo is set.
 */
using UnityEngine;

public class StartViaTrigger : MonoBehaviour {

	public GameObject _manager;
	public GameObject _cible;
	private bool dejaFait;
	public int _checkpoint;
	public bool _flashback;
	public bool _redo;
    public string _cibleName;
    public bool _isRotation;
    public bool _questionBrain;
    public int _numCheckpoint = 1;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		// Reads CheckpointController's state directly, so the persistent checkpoint instance must
		// already exist.
		if(_checkpoint == 2 || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 3
            && CheckpointController.checkpointControl._numCheckpoint == _numCheckpoint)
            || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 1)
			|| (CheckpointController.checkpointControl._deadCheckpoint == false && _checkpoint == 0))
		{
			if(other.gameObject == _cible || other.gameObject.name == _cibleName)
			{
				if(dejaFait == false || _redo == true)
				{
                    // Because && binds tighter than ||, any non-Player object passes. A Player
                    // passes if _flashback or _isRotation is set, and otherwise only when not
                    // backdashing.
                    if(other.tag != "Player" 
					|| other.tag == "Player" 
					&& (_flashback == true  || (_flashback == false  && (_isRotation == true || (_isRotation == false && 
                        other.GetComponent<CharacterControllerScript>().GetBackdash() == false)))))
					{
						_manager.GetComponent<CinematicManager>().SetGo();
						dejaFait = true;
					}
				}
			}
		}
	}

    /// <summary>
    /// Catches a non-flashback player who entered while backdashing and stops backdashing while still
    /// inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (_checkpoint == 2 || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 3
            && CheckpointController.checkpointControl._numCheckpoint == _numCheckpoint)
            || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 1) 
            || (CheckpointController.checkpointControl._deadCheckpoint == false && _checkpoint == 0))
        {
            if (other.gameObject == _cible || other.gameObject.name == _cibleName)
            {
                if (dejaFait == false || _redo == true)
                {
                    // Unlike entry, this ignores _isRotation and never fires again once dejaFait
                    // is set, even with _redo.
                    if (_flashback == false && dejaFait == false && other.tag == "Player" && other.GetComponent<CharacterControllerScript>().GetBackdash() == false)
                    {
                        _manager.GetComponent<CinematicManager>().SetGo();
                        dejaFait = true;
                    }
                }
            }
        }
    }
}
