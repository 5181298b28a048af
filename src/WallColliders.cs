using UnityEngine;

/// <summary>
/// Records whether this trigger overlaps movable objects ("Moving", "Caisse") or "Walls". The colliding
/// flag is a single bool, not a count, so leaving one of two overlapping movable colliders clears it
/// while the other is still inside. The walling flag follows a count of overlapped walls.
/// </summary>
public class WallColliders : MonoBehaviour {

    private bool isColliding;
    private bool isWalling;
    private int wallCount;

    private bool CollideHorizontal;
    private bool CollideVertical;

    void Start () {
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Moving" || other.tag == "Caisse")
        {
            isColliding = true;
        }

        if (other.tag == "Walls")
        {
            wallCount++;
            isWalling = true;
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.tag == "Moving" || other.tag == "Caisse")
        {
            isColliding = false;
        }

        if (other.tag == "Walls")
        {
            wallCount--;
            isWalling = wallCount > 0;
        }

    }

    public bool GetIsColliding()
    {
        return isColliding;
    }

    public bool GetIsWalling()
    {
        return isWalling;
    }
}
