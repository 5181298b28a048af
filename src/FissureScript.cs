using UnityEngine;

/*
 *		Script pour modifier la sprite des éclats pour leur effet quand duplication. Fonctionne de pair avec le système
 *		de duplication de outil à rotation de la fissure
 *		
 */

public class FissureScript : MonoBehaviour {
    /// <summary>
    /// Static, so every FissureScript shares the prefab loaded last; numMonde 2 gives the path
    /// Prefabs/FX/break2.
    /// </summary>
    private static GameObject _break_prefab;

    public int _numRotation;

    void Awake() {
        

    }

    private void Start() {
        _break_prefab = Resources.Load("Prefabs/FX/break" + Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().numMonde.ToString()) as GameObject;     //Besoin d'etre dans un Start sinon ca plante je sais pas pourquoi
    }

    //Methode pour changer la sprite d'éclat
    public void changeSprite(int value) {
        //Si la valeur est le propre numero d'eclat, on change
        if (value == _numRotation) {
            // Only the shard whose _numRotation matches turns visible and plays a break effect
            // parented to it; each match spawns another one.
            this.GetComponent<SpriteRenderer>().enabled = true;
            GameObject pCopy = null;
            pCopy = Instantiate(_break_prefab, transform.position, new Quaternion(), this.transform);
            pCopy.transform.localPosition = new Vector3(0, 0, -3);
            pCopy.GetComponent<ParticleSystem>().Play();
        }
    }
}
