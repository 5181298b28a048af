/*
 * When the "moveWamnis" switch turns on, sends each Wamnis, Hoop or Rouxbot under the Wamnis
 * object toward a random point through its ActionMoveCamera, then turns the switch off.
 */
using UnityEngine;

public class TriggerMoveRandomWamni : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("moveWamnis"))
        {
            SwitchController.interrupteurs.Remove("moveWamnis");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SwitchController.interrupteurs.ContainsKey("moveWamnis"))
        {
            if (SwitchController.interrupteurs["moveWamnis"] == true)
            {
                foreach (Transform tmp in GameObject.Find("Wamnis").GetComponentsInChildren<Transform>())
                {
                    if (tmp.tag == "Wamnis" || tmp.tag == "Hoop" || tmp.tag == "Rouxbot")
                    {
                        // x is drawn from [-27, -21.5], y from [-1.8, 3.4], and z is kept. The
                        // integer Range(2, 4) excludes its upper bound, so it yields 2 or 3.
                        tmp.GetComponent<ActionMoveCamera>().MoveCam(tmp.gameObject, new Vector3(Random.Range(-27f, -21.5f), Random.Range(-1.8f, 3.4f), tmp.position.z), Random.Range(2, 4));
                    }
                }
                SwitchController.TurnSwitch("moveWamnis", false);
            }
        }
    }
}
