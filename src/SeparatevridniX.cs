using UnityEngine;

/// <summary>
/// SeparatevridniX permet de gïŋ―rer la jonction entre le corps du bonhomme et sa tïŋ―te.
/// </summary>
public class SeparatevridniX : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Clears any leftover "separate" state so the head only detaches after the switch is
        // turned on again in this scene.
        if (SwitchController.interrupteurs.ContainsKey("separate"))
        {
            SwitchController.interrupteurs.Remove("separate");
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        if (SwitchController.interrupteurs.ContainsKey("separate") && SwitchController.interrupteurs["separate"])
        {
            // Moves vridniX up one level in the hierarchy so it no longer follows its former
            // parent.
            GameObject.Find("vridniX").transform.parent = GameObject.Find("vridniX").transform.parent.parent;
            // Resetting the switch makes the detach run only once per activation.
            SwitchController.TurnSwitch("separate", false);
        }
	   
	}
}
