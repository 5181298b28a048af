using UnityEngine;

public class DetectionObstacle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Any Trogoglux touching this trigger makes the parent MovingPlatform change course.
        if(other.tag == "Trogoglux")
        {
            transform.parent.GetComponent<MovingPlatform>().ChangeCourse();
        }
    }
}
