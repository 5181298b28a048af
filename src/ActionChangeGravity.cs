/*
 * Sets the gravityScale of a Rigidbody2D as one cutscene step. ChangeGravityData.Launch reaches
 * this method through the "cinematicScripts" object.
 */
using UnityEngine;

public class ActionChangeGravity : MonoBehaviour
{
    private GameObject _cible;
    private float _gravity;

    public void ChangeGravity(int numCutscene, GameObject cible = null, string nameCible = "", float gravity = 0, bool suite = false, float pause = 0)
    {
        // A stored object reference takes priority. Lookup by name runs only when it is null, and
        // a name that matches no active object leaves cible null, so the next line throws.
        if (cible == null)
        {
            cible = GameObject.Find(nameCible);
        }
        // gravity defaults to 0, which makes the body unaffected by gravity.
        cible.GetComponent<Rigidbody2D>().gravityScale = gravity;

        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "changegravity"));
        }
    }

    [System.Serializable]
    public class ChangeGravityData : ActionCinematic
    {
        public float _gravity;
        public ChangeGravityData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeGravity>().ChangeGravity(_numCutscene, _cible, _nameCible, _gravity, _suite, _pause);
        }
    }
}
