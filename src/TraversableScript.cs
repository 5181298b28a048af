/*
 * Makes a platform passable from below. The component sits on a trigger under the platform, whose
 * first Collider2D is toggled. Start reads the platform's rotation to pick state 0 or 1, measures
 * its renderers and sets its layer. Each enter and stay event compares an estimate of the
 * character's feet with the platform's top edge. Below the edge, Physics2D.IgnoreCollision turns
 * off contact between the platform and the character's colliders; above it, contact is restored.
 * In flashback mode the colliders come from CharacterSecondScript.GetBody1. A second character,
 * Vilbel, is handled the same way when present.
 */
using UnityEngine;

public class TraversableScript : MonoBehaviour
{

    private GameObject character;
	private GameObject character2;

	private CharacterControllerScript charaScript;
	private CharacterControllerScript charaScript2;

	private CharacterSecondScript newCharaScript;
	private bool condition;
	private bool flashback;

	private Bounds bounds;
	private float boundsX;
	private float boundsY;
    /// <summary>
    /// 0 when the platform's z angle is exactly 0 or 180. Any other angle, such as 90 or 179.9,
    /// gives 1.
    /// </summary>
    public int state;

	private bool _vilbel;

	// Use this for initialization
	void Start()
    {
        character = Bibliotheque.bibliotheque["character"];

		// Only the script matching the mode is cached. The checks at each event read only that one
		// because && and || short-circuit.
		if (!Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().flashback)
		{
			charaScript = character.GetComponent<CharacterControllerScript>();
			flashback = false;
		}
		else
		{

			newCharaScript = character.GetComponent<CharacterSecondScript>();
			flashback = true;
		}


		// When Vilbel exists, character is replaced by the object named vridniX. charaScript still
		// comes from the Bibliotheque entry.
		if (GameObject.Find("Vilbel"))
		{
			character = GameObject.Find("vridniX");
			character2 = GameObject.Find("Vilbel");
			charaScript2 = character2.GetComponent<CharacterControllerScript>();
			_vilbel = true;
		}


		if (transform.parent.rotation.eulerAngles.z == 0 || transform.parent.rotation.eulerAngles.z == 180 || transform.parent.rotation.eulerAngles.z == -180)
        {
            state = 0;
        } else
        {
            state = 1;
        }


		// The box starts as a zero-size point at this trigger's position and grows to cover every
		// renderer under the platform. boundsY adds up the renderers' widths rather than taking
		// the box's width.
		bounds = new Bounds(transform.position, Vector3.zero);
		
		foreach (Renderer r in transform.parent.GetComponentsInChildren<Renderer>())
		{
			bounds.Encapsulate(r.bounds);
			boundsY += r.bounds.size.x;
		}

		// Sets the layer to 22 for state 0 and 23 for state 1. boundsX takes the box height for
		// state 0 and its width for state 1, though only state 0's test reads boundsX; state 1
		// uses boundsY.
		if(state == 0)
		{
			boundsX = bounds.size.y;

			gameObject.transform.parent.gameObject.layer = 22;
		}

		if (state == 1)
		{
			boundsX = bounds.size.x;

			gameObject.transform.parent.gameObject.layer = 23;
		}
	}

	// Update is called once per frame
	void Update()
    {
        
    }
	

	/// <summary>
	/// Repeats the test every physics step while the character overlaps, so the pass-through
	/// setting follows it as it rises or falls.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		// Whichever of the three named colliders entered, the position tested is that of
		// character.
		if (other.name == "vridniX" || other.name == "ancetre"|| other.name == "Herayin")
		{
			if (!flashback && !charaScript.getIsEnded() || flashback && !newCharaScript.getIsEnded())
			{

				if (character != null)
				{
					// Feet are estimated as the character's y minus a fraction of the height of
					// its last Transform's renderer. For state 0 with y = 1.9, height 3.5,
					// platform y = 0 and boundsX = 2: 1.9 - 1 = 0.9 < 1, so collisions are
					// ignored. With y = 2, 1 < 1 fails and they are restored.
					if (state == 0 && (character.transform.position.y - ((character.GetComponentsInChildren<Transform>())
						[character.GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3.5f < transform.position.y + boundsX / 2)
						|| state == 1 && (character.transform.position.y - (((character.GetComponentsInChildren<Transform>())
						[character.GetComponentsInChildren<Transform>().Length - 1])).GetComponent<Renderer>().bounds.size.y / 3) < transform.position.y + boundsY / 2)
					{
						if (flashback)
						{
							foreach (Collider2D c in newCharaScript.GetBody1().GetComponents<Collider2D>())
							{
								// Platform contact is ignored for every collider on the chosen
								// body, so the character can move up through it.
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
							}
						}
						else
						{
							foreach (Collider2D c in character.GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
							}
						}
					}
					else
					{
						if (flashback)
						{
							foreach (Collider2D c in (newCharaScript.GetBody1()).GetComponents<Collider2D>())
							{
								// Passing false turns collisions between the same pairs back on.
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
							}

						}
						else
						{
							foreach (Collider2D c in character.GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
							}
						}
					}

				}
			}
		}

		// Applied only when Vilbel was found at Start, using its own controller for the ended
		// check.
		if (other.name == "Vilbel" && _vilbel)
		{
			if (!charaScript2.getIsEnded())
			{

				if (character2 != null)
				{
					if (state == 0 && (character2.transform.position.y - ((character2.GetComponentsInChildren<Transform>())
						[character2.GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3.5f < transform.position.y + boundsX / 2)
						|| state == 1 && (character2.transform.position.y - (((character2.GetComponentsInChildren<Transform>())
						[character2.GetComponentsInChildren<Transform>().Length - 1])).GetComponent<Renderer>().bounds.size.y / 3) < transform.position.y + boundsY / 2)
					{
						foreach (Collider2D c in character2.GetComponents<Collider2D>())
						{
							Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
						}
					}
					else
					{
						foreach (Collider2D c in character2.GetComponents<Collider2D>())
						{
							Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
						}

					}

				}
			}
		}
		
	}

	/// <summary>
	/// Same decision as OnTriggerStay2D, so it takes effect on the first frame of contact.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name == "vridniX" || other.name == "ancetre" || other.name == "Herayin")
		{
			if (!flashback && !charaScript.getIsEnded() || flashback && !newCharaScript.getIsEnded())
			{

				if (character != null)
				{
					if (state == 0 && (character.transform.position.y - ((character.GetComponentsInChildren<Transform>())
						[character.GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3.5f < transform.position.y + boundsX / 2)
						|| state == 1 && (character.transform.position.y - (((character.GetComponentsInChildren<Transform>())
						[character.GetComponentsInChildren<Transform>().Length - 1])).GetComponent<Renderer>().bounds.size.y / 3) < transform.position.y + boundsY / 2)
					{
						if (flashback)
						{
							foreach (Collider2D c in newCharaScript.GetBody1().GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
							}
						}
						else
						{
							foreach (Collider2D c in character.GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
							}
						}
					}
					else
					{
						if (flashback)
						{
							foreach (Collider2D c in (newCharaScript.GetBody1()).GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
							}

						}
						else
						{
							foreach (Collider2D c in character.GetComponents<Collider2D>())
							{
								Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
							}
						}
					}

				}

			}
		}

		if (other.name == "Vilbel" && _vilbel)
		{
			if (!charaScript2.getIsEnded())
			{
				if (character2 != null)
				{
					if (state == 0 && (character2.transform.position.y - ((character2.GetComponentsInChildren<Transform>())
						[character2.GetComponentsInChildren<Transform>().Length - 1]).GetComponent<Renderer>().bounds.size.y / 3.5f < transform.position.y + boundsX / 2)
						|| state == 1 && (character2.transform.position.y - (((character2.GetComponentsInChildren<Transform>())
						[character2.GetComponentsInChildren<Transform>().Length - 1])).GetComponent<Renderer>().bounds.size.y / 3) < transform.position.y + boundsY / 2)
					{
						foreach (Collider2D c in character2.GetComponents<Collider2D>())
						{
							Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c);
						}
					}
					else
					{
						foreach (Collider2D c in character2.GetComponents<Collider2D>())
						{
							Physics2D.IgnoreCollision(transform.parent.GetComponent<Collider2D>(), c, false);
						}

					}

				}
			}
		}
	}
}
