/*
 * Holds the actions of one cutscene as serialized lists, one list per action kind, and flattens
 * them into one list when the component starts. Each list field keeps the data objects of a single
 * kind. Start appends the lists one after another into ListAllActions, and getListAllActions hands
 * that list out. A reader must call getListAllActions only after this component's Start has run;
 * before that the list is still empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ActionManager : MonoBehaviour {
	public ActionManager() {
	}

	#region vars
	public int _numCutscene,
				nbActions;

    /// <summary>
    /// Thirty action type names in alphabetical order. The list fields below cover the same thirty
    /// kinds.
    /// </summary>
    public string[] _type = {
			"ActivateObject",
			"BarreCS",
			"BlurCamera",
			"ChangeAnimation",
			"ChangeCamera",
			"ChangeExpression",
			"ChangeGravity",
			"ChangeMusic",
			"ChangeScene",
			"ChangeTag",
			"ChangeTransform",
			"ChangeVolume",
			"ChangeZ",
			"Dialogue",
			"EnableControl",
			"FadeColor",
			"JumpCharacter",
			"KillObject",
			"MoveCamera",
			"MoveCharacter",
			"MovePhysicObject",
			"MoveVenn",
			"PlaySound",
			"Ring",
			"ShakeCamera",
			"SlowMotion",
			"Switch",
			"TransitionCamera",
			"Wait",
			"ZoomCamera"
			};
	public string type = "default";

	/// <summary>
	/// Each list holds the data for one action kind, and the (0) only sets the starting capacity.
	/// To add a new kind, add a list here and a matching loop in Start, otherwise its actions never
	/// reach ListAllActions.
	/// </summary>
	public List<CameraZoom.ZoomCameraData> listZoom = new List<CameraZoom.ZoomCameraData>(0);
	public List<TransitionCamera.TransitionCameraData> listTransition = new List<TransitionCamera.TransitionCameraData>(0);
	public List<ChangeCamera.ChangeCameraData> listChangeCam = new List<ChangeCamera.ChangeCameraData>(0);
	public List<CameraShake.ShakeCameraData> listShake = new List<CameraShake.ShakeCameraData>(0);
	public List<ActionMoveCamera.MoveCameraData> listMoveCam = new List<ActionMoveCamera.MoveCameraData>(0);
	public List<ActionWait.WaitData> listWait = new List<ActionWait.WaitData>(0);
	public List<MoveVennTel.MoveVennData> listMoveVenn = new List<MoveVennTel.MoveVennData>(0);
	public List<MovePhysical.MovePhysicalData> listMovePhysics = new List<MovePhysical.MovePhysicalData>(0);
	public List<MoveCharacter.MoveCharacterData> listMoveCharacter = new List<MoveCharacter.MoveCharacterData>(0);
	public List<ChangeAnimation.ChangeAnimationData> listChangeAnimation = new List<ChangeAnimation.ChangeAnimationData>(0);
    public List<ActionChangeGravity.ChangeGravityData> listChangeGravity = new List<ActionChangeGravity.ChangeGravityData>(0);
	public List<ActionChangeZ.ChangeZData> listChangeZ = new List<ActionChangeZ.ChangeZData>(0);
	public List<JumpCharacter.JumpCharacterData> listJumpCharacter = new List<JumpCharacter.JumpCharacterData>(0);
	public List<ActionLaunchDialog.LaunchDialogData> listDialog = new List<ActionLaunchDialog.LaunchDialogData>(0);
	public List<ActionKill.KillData> listKill = new List<ActionKill.KillData>(0);
	public List<ActionChangeVolume.ChangeVolumeData> listChangeVolume = new List<ActionChangeVolume.ChangeVolumeData>(0);
	public List<ActionChangeMusic.ChangeMusicData> listChangeMusic = new List<ActionChangeMusic.ChangeMusicData>(0);
	public List<ActionRing.RingData> listRing = new List<ActionRing.RingData>(0);
	public List<PlaySound.PlaySoundData> listPlaySound = new List<PlaySound.PlaySoundData>(0);
	public List<ChangeScene.ChangeSceneData> listChangeScene = new List<ChangeScene.ChangeSceneData>(0);
	public List<ActionEnableControl.EnableControlData> listEnableControl = new List<ActionEnableControl.EnableControlData>(0);
	public List<ActionSwitch.ActionSwitchData> listSwitch = new List<ActionSwitch.ActionSwitchData>(0);
	public List<ActionChangeExpression.ActionChangeExpressionData> listChangeExpression = new List<ActionChangeExpression.ActionChangeExpressionData>(0);
	public List<ActionActivateObject.ActionActivateObjectData> listActivateObject = new List<ActionActivateObject.ActionActivateObjectData>(0);
	public List<ActionChangeTag.ActionChangeTagData> listChangeTag = new List<ActionChangeTag.ActionChangeTagData>(0);
	public List<ActionChangeTransform.ActionChangeTransformData> listChangeTransform = new List<ActionChangeTransform.ActionChangeTransformData>(0);
	public List<ActionSlowMotion.ActionSlowMotionData> listSlowMotion = new List<ActionSlowMotion.ActionSlowMotionData>(0);
	public List<ActionBarreCS.ActionBarreCSData> listBarreCS = new List<ActionBarreCS.ActionBarreCSData>(0);
    public List<TransitionBlur.TransitionBlurData> listBlur = new List<TransitionBlur.TransitionBlurData>(0);
    public List<FadeColor.FadeColorData> listFadeColor = new List<FadeColor.FadeColorData>(0);
    #endregion

    /// <summary>
    /// This list is untyped, so readers must cast each element back to its data class. The data
    /// classes in these files all derive from ActionCinematic.
    /// </summary>
    private ArrayList ListAllActions = new ArrayList();

    public List<int> leTest = new List<int>();

    /// <summary>
    /// Actions are grouped by kind in the order of these loops and keep their list order within a
    /// kind; nothing here sorts them by _ordre or _indexTri. For example, one zoom and two waits
    /// give [zoom0, wait0, wait1]. Empty lists add nothing.
    /// </summary>
    private void Start()
    {
        int i;

		for(i = 0; i < listZoom.Count; i++)		ListAllActions.Add(listZoom[i]);
		for(i = 0; i < listTransition.Count; i++)	ListAllActions.Add(listTransition[i]);
		for(i = 0; i < listChangeCam.Count; i++)	ListAllActions.Add(listChangeCam[i]);
		for(i = 0; i < listShake.Count; i++)		ListAllActions.Add(listShake[i]);
		for(i = 0; i < listMoveCam.Count; i++)		ListAllActions.Add(listMoveCam[i]);
		for(i = 0; i < listWait.Count; i++)			ListAllActions.Add(listWait[i]);
		for(i = 0; i < listMoveVenn.Count; i++)		ListAllActions.Add(listMoveVenn[i]);
		for(i = 0; i < listMovePhysics.Count; i++)	ListAllActions.Add(listMovePhysics[i]);
		for(i = 0; i < listMoveCharacter.Count; i++)ListAllActions.Add(listMoveCharacter[i]);
		for(i = 0; i < listChangeAnimation.Count; i++) ListAllActions.Add(listChangeAnimation[i]);
		for(i = 0; i < listChangeGravity.Count; i++) ListAllActions.Add(listChangeGravity[i]);
		for(i = 0; i < listChangeZ.Count; i++)		ListAllActions.Add(listChangeZ[i]);
		for(i = 0; i < listJumpCharacter.Count; i++)ListAllActions.Add(listJumpCharacter[i]);
		for(i = 0; i < listDialog.Count; i++)		ListAllActions.Add(listDialog[i]);
		for(i = 0; i < listKill.Count; i++)			ListAllActions.Add(listKill[i]); 
        for(i = 0; i < listChangeVolume.Count; i++)		ListAllActions.Add(listChangeVolume[i]);
		for(i = 0; i < listChangeMusic.Count; i++)  ListAllActions.Add(listChangeMusic[i]);
		for(i = 0; i < listRing.Count; i++)			ListAllActions.Add(listRing[i]);
		for(i = 0; i < listPlaySound.Count; i++)    ListAllActions.Add(listPlaySound[i]);
		for(i = 0; i < listChangeScene.Count; i++)	ListAllActions.Add(listChangeScene[i]);
		for(i = 0; i < listEnableControl.Count; i++) ListAllActions.Add(listEnableControl[i]);
		for(i = 0; i < listSwitch.Count; i++)       ListAllActions.Add(listSwitch[i]);
		for(i = 0; i < listChangeExpression.Count; i++) ListAllActions.Add(listChangeExpression[i]);
		for(i = 0; i < listActivateObject.Count; i++)   ListAllActions.Add(listActivateObject[i]);
		for(i = 0; i < listChangeTag.Count; i++)    ListAllActions.Add(listChangeTag[i]);
		for(i = 0; i < listChangeTransform.Count; i++)  ListAllActions.Add(listChangeTransform[i]);
        for (i = 0; i < listSlowMotion.Count; i++)  ListAllActions.Add(listSlowMotion[i]);
        for (i = 0; i < listBarreCS.Count; i++) ListAllActions.Add(listBarreCS[i]);
        for (i = 0; i < listBlur.Count; i++) ListAllActions.Add(listBlur[i]);
        for (i = 0; i < listFadeColor.Count; i++) ListAllActions.Add(listFadeColor[i]);
    }

    /// <summary>
    /// Returns the list itself rather than a new one, so a change made by one caller is seen by
    /// every later caller.
    /// </summary>
    public ArrayList getListAllActions(){
		return ListAllActions;
	}
}
