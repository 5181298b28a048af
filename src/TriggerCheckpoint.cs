/*
 * On entry by the player or by the chosen target, records this checkpoint number in
 * CheckpointController. It can also save the rotation state and the Trogoglux count. It then
 * removes itself.
 */
using UnityEngine;

public class TriggerCheckpoint : MonoBehaviour {
    public GameObject _cible;
    public bool _saveNbTrogoglux;
    public int _numCheckpoint = 1;
    public bool _saveRotation = true;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider tagged Player counts here, trigger or not, as does any collider on _cible.
        if (other.tag == "Player" || other.gameObject == _cible)
        {
            CheckpointController.checkpointControl._checkpoint = true;
            CheckpointController.checkpointControl._numCheckpoint = _numCheckpoint;

            if(_saveRotation == true)
            {
                // This needs a "rotationController" in the library whenever _saveRotation is true.
                CheckpointController.checkpointControl._rotationStateCP = Bibliotheque.bibliotheque["rotationController"].GetComponent<RotationController>().GetRotationState();
            }
            if(_saveNbTrogoglux == true)
            {
                CheckpointController.checkpointControl._nbTrogoglux = GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>()._nbTrogoglux;
            }

            // Destroys only this component, so the checkpoint is recorded once while the object
            // stays in the scene.
            Destroy(this);
        }
    }
}
