/*
 * When this laser touches a Rouxbot-tagged collider, it marks that robot to explode, plays the
 * robot's sound 1 and sets its _buttonHit. Colliders that share this laser's parent are skipped,
 * and so are colliders whose parent has no RouxbotScript. GetGoingToExplode keeps this to once per
 * robot.
 */
using UnityEngine;

public class LaserRouxbotScript : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Rouxbot" && other.transform.parent != transform.parent && other.transform.parent.GetComponent<RouxbotScript>() != null)
        {
            if (!other.transform.parent.GetComponent<RouxbotScript>().GetGoingToExplode())
            {
                other.transform.parent.GetComponent<RouxbotScript>().SetGoingToExplode(true);
                other.transform.parent.GetComponent<RouxbotScript>().soundScriptPerso.PlaySound(1, 0.4f, 0, false);
                other.transform.parent.GetComponent<RouxbotScript>()._buttonHit = true;
            }
        }
    }
}
