/*
 * When the player's trigger collider enters, plays the "flaque" sound and tints two of the
 * player's sprites with this object's sprite colour. It then passes that colour to the shared
 * ColorController and tells the "toile" PaintController that a colour is held, and which number it
 * has.
 */
using UnityEngine;

public class ChangeColorTrigger : MonoBehaviour {
    public int numColor;
    private Color myColor;
    private PaintController _paintController;
	// Use this for initialization
	void Start ()
    {
        // The colour is read once here, so later changes to this sprite's colour are not picked
        // up.
        myColor = GetComponent<SpriteRenderer>().color;
        _paintController = GameObject.Find("toile").GetComponent<PaintController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.isTrigger == true && other.tag == "Player")
        {
            SoundScript.instance.PlaySound("flaque");
            // GetComponentsInChildren puts the player's own transform at index 0, so this tints
            // the last transform in hierarchy order and the next line tints index 1, the first
            // child.
            other.GetComponentsInChildren<Transform>()[other.GetComponentsInChildren<Transform>().Length-1].gameObject.GetComponent<SpriteRenderer>().color = myColor;
            other.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<SpriteRenderer>().color = myColor;

            ColorController.control.SetColor(myColor);
            _paintController.SetColorOK(true);
            _paintController.SetNumColor(numColor);
        }
    }

}
