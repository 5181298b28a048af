/*
 * Fires a projectile every two seconds, cycling the spawn offset clockwise through eight positions
 * around the turret, starting on the left. Each projectile flies outward along twice its offset
 * and is parented under the first child of the turret's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TourelleScript : MonoBehaviour {
    private GameObject projectile_prefab;
    private int rotation;
	private int sens;
	private float i;
	private int num = 1;

    private void Awake()
    {
        projectile_prefab = Resources.Load<GameObject>("Prefabs/Foes/Projectile");
    }

    void Start () {
		StartCoroutine (SpawnProjectile());
	}

	private IEnumerator SpawnProjectile() {
		

		Vector2 posProjectile = new Vector2();
		// The offset is chosen before the two-second wait, so the first shot comes from the left.
		switch(num){
		case 1:
			posProjectile = new Vector2 (-0.5f, 0);
			break;
		case 2:
			posProjectile = new Vector2 (-0.25f, 0.25f);
			break;
		case 3:
			posProjectile = new Vector2 (0, 0.5f);
			break;
		case 4:
			posProjectile = new Vector2 (0.25f, 0.25f);
			break;
		case 5:
			posProjectile = new Vector2 (0.5f, 0);
			break;
		case 6:
			posProjectile = new Vector2 (0.25f, -0.25f);
			break;
		case 7:
			posProjectile = new Vector2 (0, -0.5f);
			break;
		case 8:
			posProjectile = new Vector2 (-0.25f, -0.25f);
			break;
		}
		num++;

		// Wraps the counter from 9 back to 1, keeping it within the eight cases.
		if (num == 9) {
			num = 1;
		}

		yield return new WaitForSeconds (2);

		SoundScript.instance.PlaySound("blaster1",0.4f);
		
		GameObject projectile_clone = Instantiate(projectile_prefab, new Vector3(transform.position.x+posProjectile.x, transform.position.y+posProjectile.y, -1), Quaternion.identity) as GameObject;
		// Index 1 is the grandparent's first child, because index 0 is the grandparent itself.
		projectile_clone.transform.parent = transform.parent.parent.gameObject.GetComponentsInChildren<Transform> () [1];
		projectile_clone.GetComponent<ProjectileScript> ().SetDirection (posProjectile * 2);

		// Each shot starts a new coroutine instead of looping, so firing continues until this
		// object is destroyed.
		StartCoroutine (SpawnProjectile());
	}
}
