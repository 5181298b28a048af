/*
 * Carries out one cutscene jump step. A Player target gets CharacterControllerScript.Jump, and the
 * listed NPC tags or names get an upward force. With suite set, the cutscene's Manager_ object is
 * told to continue after the pause. JumpCharacterData is the serialized step that replays it
 * through the JumpCharacter stored under cinematicScripts.
 */
using UnityEngine;

public class JumpCharacter : MonoBehaviour
{
    float _jumpForce = 0f;              // force du saut
    GameObject _cible;                  // LA CIBLE 

    public void Jump(int numCutscene, GameObject cible = null, float jumpForce = 0f, bool suite = false, float pause = 0f)

    {
        // cible must be given, since its tag is read without a check.
        this._cible = cible;
        this._jumpForce = jumpForce;

        // Saut d'un NPC
        if (_cible.tag == "Player")
        {
            _cible.GetComponent<CharacterControllerScript>().Jump(_jumpForce, false);
        }
        else if ((_cible.tag == "Hoop") || (_cible.tag == "Babidabouwi") || (_cible.tag == "NPC") || (_cible.name == "Vilbel") || _cible.name == "vridniXCoffre" || _cible.name == "Mayonez")
        {
            _cible.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, jumpForce)); // Sautillement du vilbel

        }

        // Le cas ou l'action n'est pas la dernière
        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "Jump"));
        }
    }

    [System.Serializable()]
    public class JumpCharacterData : ActionCinematic
    {

        public float _jumpForce;

        /// <summary>
        /// The base always gets 0, and the cutscene number is assigned here instead.
        /// </summary>
        public JumpCharacterData(int numCutscene = 0) : base(0)
        {
            this._numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<JumpCharacter>().Jump(_numCutscene, this._cible, this._jumpForce, _suite, _pause);
        }
    }
}
