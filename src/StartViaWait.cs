/*
 * Starts a cinematic step a fixed delay after the object starts. It is armed by the same
 * _checkpoint rule as StartViaTrigger: 0 normal run, 1 any checkpoint restart, 2 always, 3 restart
 * from checkpoint _numCheckpoint. When once is set and the player has already died, it skips the
 * wait and only sets the character's control flag to _enableControl. With _questionBrain set,
 * re-enabling the object after the first start runs the delay again.
 */
using UnityEngine;
using System.Collections;

public class StartViaWait : MonoBehaviour
{
	public GameObject _manager;
	public float timeWait;
    public bool once;
    public bool _enableControl = true;
    public bool _questionBrain;
	public bool _flashback;
	public int _checkpoint;
	private bool firstOK = false;
    public int _numCheckpoint = 1;

    void Start()
    {
		if(_checkpoint == 2 || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 3 
            && CheckpointController.checkpointControl._numCheckpoint == _numCheckpoint)
            || (CheckpointController.checkpointControl._deadCheckpoint == true && _checkpoint == 1) 
			|| (CheckpointController.checkpointControl._deadCheckpoint == false && _checkpoint == 0))
		{
			// The delay runs when the player has not yet died, or on every attempt if once is
			// false.
			if(TryAgainScript.instance.alreadyDead == false || once == false)
			{
				if(firstOK == false)
				{
					StartCoroutine(WaitGo());
					firstOK = true;
				}
			}
			else if(TryAgainScript.instance.alreadyDead == true && once == true)
			{
			    if(_flashback == true) 
				{
					// The _flashback flag picks which character script receives the control
					// setting.
					Bibliotheque.bibliotheque["character"].GetComponent<CharacterSecondScript>().controlOK = _enableControl;
				}
				else
				{
					Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>().controlOK = _enableControl;	
				}
			}
		}
    }
    void OnEnable()
    {
        // OnEnable runs before Start on first activation, while firstOK is still false, so this
        // fires only on later re-enables.
        if (_questionBrain == true && firstOK == true)
        {
            StartCoroutine(WaitGo());
        }
    }
    IEnumerator WaitGo()
    {
        yield return new WaitForSeconds(timeWait);
        _manager.GetComponent<CinematicManager>().SetGo();
    }
}
