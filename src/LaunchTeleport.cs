using UnityEngine;

public class LaunchTeleport : MonoBehaviour {
    public Vector2 newPos;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The switch is read and then cleared every frame, so a teleport happens once per
        // switch-on.
        if(SwitchController.interrupteurs.ContainsKey("teleport") == true)
        {
            if(SwitchController.interrupteurs["teleport"] == true)
            {
                transform.parent.localPosition = newPos;
            }
            SwitchController.TurnSwitch("teleport",false);
        }
		
	}
}
