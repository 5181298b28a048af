using UnityEngine;

/// <summary>
/// On player entry, stops camera scrolling and starts the background moving.
/// </summary>
public class TriggerMoveBackground : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Camera.main.GetComponent<SmoothCamera2D>().activeScroll = false;
            BackgroundMoving.MoveOK = true;
        }
    }
}
