/*
 * Rotates _target while the shared switch "rotate" in SwitchController.interrupteurs is on. Update
 * applies each change of the switch once, using firstOK and firstNot. FixedUpdate turns the target
 * by -0.5 degrees on z every physics step while _rotate holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	public GameObject _target;
	private bool firstOK;
	private bool firstNot;
	private bool _rotate;
    // Start is called before the first frame update
    void Start()
    {
		// Drops any value left in the shared dictionary, so rotation stays off until the switch is
		// set again.
		if (SwitchController.interrupteurs.ContainsKey("rotate"))
		{
			SwitchController.interrupteurs.Remove("rotate");
		}
    }

    // Update is called once per frame
    void Update()
    {
		if (SwitchController.interrupteurs.ContainsKey("rotate"))
		{
			if (SwitchController.interrupteurs["rotate"])
			{
				if (!firstOK)
				{
					Rotate(true);
					firstOK = true;
					firstNot = false;
				}
			}
			else
			{
				if (!firstNot)
				{
					Rotate(false);
					firstNot = true;
					firstOK = false;
				}
			}
		}
    }

	private void FixedUpdate()
	{
		if(_rotate)
		{
			_target.transform.Rotate(0, 0, -.5f);
		}
	}

	void Rotate(bool value)
	{
		_rotate = value;
	}
}
