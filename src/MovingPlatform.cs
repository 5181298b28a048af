/*
 * Moves a platform back and forth between the first two transforms under its parent, pointA and
 * pointB, and pauses while GameController.rotationNow is set. state encodes direction as ±1 for
 * vertical and ±2 for horizontal, and its sign flips at each turn. setNewTarget rereads the
 * waypoints while keeping the current heading.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {

	private Vector3 pointA;
	private Vector3 pointB;
	public float speed = 0.03f;
	private Vector3 target;

    public int state;

	// Use this for initialization
	void Start () {
        // this sets the target destination to pointA
        setNewTarget(true);

		// Later checks override earlier ones, so any horizontal offset wins over a vertical one.
		if (target.y > transform.position.y) {
            state = 1;
		}
		if (target.y < transform.position.y) {
            state = -1;
		}
		if (target.x > transform.position.x) {
            state = 2;
		}
		if (target.x < transform.position.x) {
            state = -2;
		}
	}

	void FixedUpdate () {
		if (!GameController.rotationNow) {
			// MoveTowards returns the target exactly once within speed of it, so this equality is
			// reached at each end.
			if (transform.position == pointA) {
                target = pointB;
                state *= -1;
            }
            else if (transform.position == pointB) {
                target = pointA;
                state *= -1;
            }
			// this continuously moves your platform between its two waypoints
            transform.position = Vector3.MoveTowards(transform.position, target, speed);
        }


	}



    /// <summary>
    /// Swaps to the other waypoint mid-path; state flips even if target matched neither point.
    /// </summary>
    public void ChangeCourse (){
        if (target == pointA)
        {
            target = pointB;
        }
        else if (target == pointB)
        {
            target = pointA;
        }
        state *= -1;
    }

    public void setNewTarget(bool first = false)
    {
        int ancienTarget;
        // The old heading is recorded before the waypoints are reread, so the platform keeps
        // moving toward the same end.
        if (target == pointA)
        {
            ancienTarget = 1;
        }
        else
        {
            ancienTarget = 2;
        }

		// Index 0 is the parent itself, so [1] and [2] are the first two transforms below it in
		// hierarchy order.
		pointA = (transform.parent.gameObject.GetComponentsInChildren<Transform>()[1]).position;
		pointB = (transform.parent.gameObject.GetComponentsInChildren<Transform>()[2]).position;

        if (first == true)
        {
            target = pointA;
        }
        else
        {
            // Non-first calls flip state's sign.
            state *= -1;
            if (ancienTarget == 1)
            {
                target = pointA;
            }
            if (ancienTarget == 2)
            {
                target = pointB;
            }
        }
    }

    public int getState() {
        return state;
    }
}
