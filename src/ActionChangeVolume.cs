/*
 * Changes the cinematic music or effects volume as a cutscene step; ChangeVolumeData passes its
 * flag and level to this component through the "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionChangeVolume : MonoBehaviour {

    #region vars

    bool _isMusic;
	float _newVolume;


    #endregion



    public void ChangeVolume(int numCutscene, bool isMusic = false, float newVolume = 0, bool suite = false, float pause = 0f) {

		this._isMusic = isMusic;
		this._newVolume = newVolume;

		if(_isMusic) {
            // Music is scaled by the player's music setting: with volumeMusic 0.8 and newVolume
            // 0.5 the cinematic music gets 0.4.
            SoundControl.control.setVolumeCinematicMusic(SoundControl.control.volumeMusic * _newVolume);
            SoundScript.instance.UpdateVolume(0);
        }
		else {
			// Effects take newVolume as given, with no scaling.
			SoundControl.control.setVolumeCinematicFX(_newVolume);
        }

		if(suite)
		{
			StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "changeVolume"));
		}
	}

	[Serializable]
	public class ChangeVolumeData : ActionCinematic
	{
		public bool _isMusic;
		public float _newVolume;

		public ChangeVolumeData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}

		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeVolume>().ChangeVolume(_numCutscene, _isMusic, _newVolume, _suite, _pause);
		}
	}
}
