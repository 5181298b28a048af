using UnityEngine;

public class MoveAnimation : MonoBehaviour {

    private bool animation_finished = false;
    private bool animation_started = false;
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {

		
	}

    // Marque le debut de l'animation de fin de mouvement.
    public void animationStarted()
    {
        animation_started = true;
        animation_finished = false;

        //On donne la position du dernier pixel de l'animation au parent.
        transform.parent.position = transform.position;
    }

    public void animationMiddle()
    {

        // Resets the scenario animation index to -1 partway through, so the clip does not restart.
        GetComponent<Animator>().SetInteger("NumAnimScenario", -1);

    }

    // Marque la fin de l'animation de fin de mouvement.
    public void animationFinished()
    {

        animation_finished = true;
    }

    void LateUpdate()
    {
        
        // Clears the started flag one frame after the finish event, so a new start is seen as
        // fresh.
        if (animation_finished && animation_started)
        {
            animation_started = false;
        }
        
    }
}
