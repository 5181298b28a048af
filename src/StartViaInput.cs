/*
 * Starts a cinematic step on a matching input: each frame it checks every control listed in
 * myControl and calls SetGo on the manager's CinematicManager. Clearing startOK after a match
 * stops all checks from the next frame on.
 */
using UnityEngine;

public class StartViaInput : MonoBehaviour {

	public enum Control
	{
		ChangeDirection,
		Jump,
		Esc,
		Enter
	}
	public Control[] myControl;
	public GameObject _manager;
	private bool startOK = true;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startOK == true)
		{
			// startOK is checked only before the loop, so if two listed controls match in the same
			// frame, SetGo is called for each.
			for(int cpt = 0; cpt < myControl.Length; cpt++)
			{
				switch(myControl[cpt])
				{
					case Control.ChangeDirection:
						// ChangeDirection accepts the change key or either horizontal direction.
						if(InputManager.instance.changeKey || InputManager.instance.LeftKey || InputManager.instance.RightKey)
						{
							_manager.GetComponent<CinematicManager>().SetGo();
							startOK = false;
						}
						break;
					case Control.Enter:
						if(InputManager.instance.keyPressed(KeyCode.Return))
						{
							_manager.GetComponent<CinematicManager>().SetGo();
							startOK = false;
						}
                        break;
					case Control.Esc:
						if(InputManager.instance.escapeKey)
						{
							_manager.GetComponent<CinematicManager>().SetGo();
							startOK = false;
						}
                        break;
					case Control.Jump:
						if(InputManager.instance.jumpKey)
						{
							_manager.GetComponent<CinematicManager>().SetGo();
							startOK = false;
						}
                        break;
				}
			}
		}
	}
}
