/*
 * Focuses a numeric input field and resets checkpoint and death state. OnSend then loads the scene
 * whose build index was typed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InputFieldActivate : MonoBehaviour
{

	public InputField _field;

	void Start()
	{
		_field.Select();
		//reinitialisation des checkpoints actif :
		CheckpointController.checkpointControl._checkpoint = false;
		CheckpointController.checkpointControl._deadCheckpoint = false;
		CheckpointController.checkpointControl._numCheckpoint = 0;

        TryAgainScript.instance.alreadyDead = false; //reset les morts
        _field.ActivateInputField();
    }

	void Update()
	{

    }

	public void OnSend()
	{
		// int.Parse throws on empty or non-numeric text.
		int textInput = int.Parse(_field.text);

        SceneManager.LoadScene(textInput);
	}
}
