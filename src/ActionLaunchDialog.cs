/*
 * Shows the dialog object named "Dialog_" plus a cutscene name and flags it as a cutscene dialog;
 * LaunchDialogData supplies that name through the "cinematicScripts" object.
 */
using UnityEngine;
using System;

public class ActionLaunchDialog : MonoBehaviour
{
	#region vars

	#endregion



	void Update()
	{
	}

	void LaunchDialog (string nameCutscene, bool suite = false)
	{
		// The object is looked up by name on each line, so it must exist and be active.
		GameObject.Find("Dialog_" + nameCutscene).GetComponent<DialogManager>().SetDisplay(true);
		GameObject.Find("Dialog_" + nameCutscene).GetComponent<DialogManager>().setDialogCutscene(true);
	}

	[Serializable]
	public class LaunchDialogData : ActionCinematic
	{
		public string _nameCutsceneDialogue;

		public LaunchDialogData(int numCutscene = 0) : base(numCutscene)
		{
			_numCutscene = numCutscene;
		}
		
		override public void Launch()
		{
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionLaunchDialog>().LaunchDialog(_nameCutsceneDialogue, _suite);
		}
	}
}
