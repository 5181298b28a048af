using UnityEngine;

/// <summary>
/// Sends this trigger's number, parsed from its GameObject name, to the parent's
/// ChoosePositionFinToutou when a player or crate enters.
/// </summary>
public class TriggerFinToutou : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" || other.tag == "Caisse")
        {
            // int.Parse requires the object's name to be a plain integer.
            transform.parent.GetComponent<ChoosePositionFinToutou>().GetChildTrigger(int.Parse(this.gameObject.name));
        }
    }
}
