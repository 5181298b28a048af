using UnityEngine;

/*
 *		Script contenant les coordonnées en tous genres dans des Vector3
 *
 *		Toutes les coordonnées sont liées à un Level Prefab qui s'instancie dans le niveau
 *		
 */

public class TabGoals : MonoBehaviour {
    //Les coordonnées pour chaques éclat de la fissure à rammsser
    public Vector3[] tabZoneRotation;

    //La coordonnée de la sortie du niveau
    public Vector3 zoneExitCoord;

    /// <summary>
    /// Data holder only: the empty Start and Update leave these coordinates untouched.
    /// </summary>
    void Start() {
        
    }
    
    void Update() {

    }
}
