/*
 * Moves one real lance of the final fight in a straight line once launched, and reacts to what it
 * touches. Start turns the object's z rotation into a target 50 units away along one of eight
 * directions. LaunchLance, called after the prefab is spawned, sets the step size and starts the
 * motion in FixedUpdate. A wall destroys the lance, while touching the trigger collider named
 * "ancetre" marks the character dead through the game controller.
 */
using UnityEngine;

/// <summary>
/// BigLanceNaqq permet de gïŋ―rer les lances las du dernier combat
/// </summary>
public class BigLanceNaqq : MonoBehaviour {

    /// <summary>
    /// Distance moved per physics step, passed to MoveTowards; LaunchLance overwrites it.
    /// </summary>
    public float _speed;
    private bool _go = false;
    /// <summary>
    /// Offsets added to the position to build the final target; a diagonal sets both.
    /// </summary>
    private int _sensX = 0;
    private int _sensY = 0;
    private Vector3 _dir;

    // Use this for initialization
    void Start ()
    {
	    // Each test matches an axis angle or a diagonal within one degree; 45, 135, 225 and
	    // 315 pass two tests, giving both an X and a Y offset.
	    if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.z, 90f)) < 1f || (this.transform.rotation.eulerAngles.z<136f && this.transform.rotation.eulerAngles.z>134f) || this.transform.rotation.eulerAngles.z < 46f && this.transform.rotation.eulerAngles.z > 44f)
        {
            _sensY = 50;
            _dir = new Vector3(this.transform.position.x, this.transform.position.y + 50, this.transform.position.z);
        }
        if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.z, 180f)) < 1f || (this.transform.rotation.eulerAngles.z < 136f && this.transform.rotation.eulerAngles.z > 134f || this.transform.rotation.eulerAngles.z < 226f && this.transform.rotation.eulerAngles.z > 224f))
        {
            _sensX = -50;
            _dir = new Vector3(this.transform.position.x -50, this.transform.position.y, this.transform.position.z);
        }
        if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.z, 270f)) < 1f || (this.transform.rotation.eulerAngles.z < 226f && this.transform.rotation.eulerAngles.z > 224f || this.transform.rotation.eulerAngles.z < 316f && this.transform.rotation.eulerAngles.z > 314f))
        {
            _dir = new Vector3(this.transform.position.x, this.transform.position.y - 50, this.transform.position.z);
            _sensY = -50;
        }
        if (Mathf.Abs(Mathf.DeltaAngle(this.transform.rotation.eulerAngles.z, 0f)) < 1f || (this.transform.rotation.eulerAngles.z < 316f && this.transform.rotation.eulerAngles.z > 314f || this.transform.rotation.eulerAngles.z < 46f && this.transform.rotation.eulerAngles.z > 44f))
        {
            _sensX = 50;
        }
        // Combines both offsets and replaces any target set above. Example: z = 135 sets _sensY =
        // 50 and _sensX = -50, so the target is 50 left and 50 up. A rotation that matches no test
        // leaves both at zero, so the target is the start point and the lance stays put.
        _dir = new Vector3(this.transform.position.x + _sensX, this.transform.position.y + _sensY, this.transform.position.z);
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        if (_go)
        {
            // MoveTowards stops exactly at _dir, so the lance halts there unless a wall removes it
            // first.
            transform.position = Vector3.MoveTowards(transform.position, _dir, _speed);
        }
    }

    public void LaunchLance(float speed)
    {
        _go = true;
        _speed = speed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Walls")
        {
            Destroy(gameObject);
        }
        if (other.isTrigger && other.name =="ancetre")
        {
            Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
            SoundScript.instance.PlaySound("end_failure", 0.25f);
        }
    }
}
