/*
 * When the "changeCharacter" switch turns on, calls the static Bibliotheque.ChangeCharacter and
 * then GameController.ChangeChara, in that order, and turns the switch off.
 */
using UnityEngine;

public class TriggerChangeCharacter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // The switch table is static, so an entry set earlier would otherwise fire as soon as this
        // scene starts.
        if (SwitchController.interrupteurs.ContainsKey("changeCharacter"))
		{
			SwitchController.interrupteurs.Remove("changeCharacter");
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("changeCharacter"))
        {
            if (SwitchController.interrupteurs["changeCharacter"] == true)
            {
                Bibliotheque.ChangeCharacter();
                Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().ChangeChara();
                SwitchController.TurnSwitch("changeCharacter", false);
            }
        }
    }
}
