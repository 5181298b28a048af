/*
 * Sets a cutscene target's animator to a scripted animation number, can clear it again shortly
 * after, and can then let the cutscene manager continue. ChangeAnimationData passes its values
 * through the "cinematicScripts" object.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChangeAnimation : MonoBehaviour {

    #region vars

    GameObject _cible;
	int _numAnim;	
    private Animator anim;
    private bool _oneShot;

    #endregion

    public void ChangeAnim(int numCutscene, int numAnim, GameObject cible = null, bool oneShot = false, bool suite = false, float pause = 0f) {

		_cible = cible;
        // The target must have an Animator.
        anim = _cible.GetComponent<Animator>();
        _oneShot = oneShot;

        anim.SetInteger("NumAnimScenario", numAnim);

		// A one-shot number is set back to -1 after 0.1 s, so the animator does not stay on it.
		if(_oneShot)
			StartCoroutine(ResetNumAnim(anim));

		if(suite)
		{
			// The label ends with the target's name, so each target is told apart in the manager's
			// pause label.
			StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "changeanimation_" + cible.name));
		}
	}
    
    IEnumerator ResetNumAnim(Animator lanim)
    {
        yield return new WaitForSeconds(0.1f);
        lanim.SetInteger("NumAnimScenario", -1);

    }

	[Serializable]
	public class ChangeAnimationData : ActionCinematic
	{
		public int _numAnim;

		public bool _oneShot;

		public ChangeAnimationData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeAnimation>().ChangeAnim(_numCutscene, _numAnim, _cible, _oneShot, _suite, _pause);
		}
	}
}
