/*
 * Ends a running cutscene early. Skip moves the cinematic manager's counter to its action count,
 * hides any dialog on screen, and resets the main character's expression and dialog animation
 * values.
 */
using UnityEngine;

public class ActionSkip : MonoBehaviour {

	#region vars

	public GameObject _cinematicManager,
						_dialogManager;
					
	bool _readytoskip;

	#endregion


	void Update() {
	}

	
	void Skip()
	{
		_cinematicManager.GetComponent<CinematicManager>().Setcpt(_cinematicManager.GetComponent<CinematicManager>().GetNbActions());
		
		// Skip dialogue
		if(_dialogManager != null && _dialogManager.GetComponent<DialogManager>().GetDisplay())
        {
			_dialogManager.GetComponent<DialogManager>().CleanBulles();
			_dialogManager.GetComponent<DialogManager>().SetDisplay(false);
		}
				
		// GetComponentsInChildren puts the root first, so index 1 is the first child and the last
		// entry is the last Transform in the hierarchy. The character needs at least two
		// Transforms.
		Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>()[Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression", 0);
        Bibliotheque.bibliotheque["character"].GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", false);//dialogue
		
	}
	
	/// <summary>
	/// The ready-to-skip flag is only stored and returned here.
	/// </summary>
	public bool GetReadytoskip()
    {
        return _readytoskip;
    }
 
    public void SetReadytoskip(bool value)
    {
        _readytoskip = value;
    }
}
