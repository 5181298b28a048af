/*
 * A trigger sphere that starts a world rotation when the player touches it. It spawns a
 * short-lived effect and runs RotationController.Rotation with this ball's sens. Then it hides its
 * renderers and, if _startCinematic is set and _manager is assigned, tells the CinematicManager to
 * go.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotationBall : MonoBehaviour
{
	public int sens;
	public int rotation;
	public bool _startCinematic;
	public GameObject _manager;

	private GameObject rotationController;
	private GameObject prefabExplode;

    // Start is called before the first frame update
    void Start()
    {
		// The controller is looked up by key in the Bibliotheque dictionary, so that entry must
		// exist before Start.
		rotationController = Bibliotheque.bibliotheque["rotationController"];
		prefabExplode = Resources.Load("Prefabs/FX/sphereRot_ramassage") as GameObject;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Player")
		{
			// Touches during a running rotation are ignored.
			if(!rotationController.GetComponent<RotationController>().GetRotate())
			{
				other.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
				GameObject fx = Instantiate(prefabExplode, new Vector3(transform.position.x,transform.position.y,0),transform.rotation);
				// The effect goes under the ball's grandparent, so Activate(false) on this ball
				// doesn't hide it. It is destroyed after 2 s.
				fx.transform.parent = this.transform.parent.parent;
				StartCoroutine(DestroyFX(fx,2f));
				StartCoroutine(rotationController.GetComponent<RotationController>().Rotation(sens));
				// Only renderers are hidden; the trigger stays active, so the ball can fire again
				// once the controller stops rotating.
				Activate(false);
				if(_startCinematic && _manager != null)
				{
					_manager.GetComponent<CinematicManager>().SetGo();
				}
			}
		}
	}

	IEnumerator DestroyFX(GameObject fx, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(fx);
	}

	public void Activate(bool value)
	{
		// GetComponentsInChildren includes this object itself as well as its children.
		foreach (Transform item in GetComponentsInChildren<Transform>())
		{
			if(item.GetComponent<Renderer>() != null)
			{
				item.GetComponent<Renderer>().enabled = value;
			}
		}
		GetComponent<Renderer>().enabled = value;
	}
}
