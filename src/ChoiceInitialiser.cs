using UnityEngine;

public class ChoiceInitialiser : MonoBehaviour {

    public string choiceName;

	// Use this for initialization
	void Start () {
        // Dictionary.Add throws if another initialiser already registered this choice name.
        ChoiceControl.instance.choiceKeys.Add(choiceName, 1);
	}
}
