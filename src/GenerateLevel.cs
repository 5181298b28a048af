using UnityEngine;

/*
 *		Script pour switcher entre le mode editeur et le mode de test de niveau
 *		
 */

public class GenerateLevel : MonoBehaviour {
    public bool _playTest;
    public GameObject _level;
    public GameObject _editor;

    public GameObject _parent;

    public GameObject _levelWalls;

    private GameObject _objectClone;

    void Awake() {
        
    }

	void Start () {
	
	}

    void Update() {

    }

    //Methode pour lancer/switcher vers un niveau
    public void LaunchLevel() {
        //Code pour caller les objets dans le niveau
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("ObjectEditor")) {
            // A prefab under Level Editor/Characters must carry the editor object's exact name;
            // the clone keeps that name.
            _objectClone = Instantiate(Resources.Load("Level Editor/Characters/" + item.name) as GameObject, item.transform.position, new Quaternion());
            _objectClone.transform.parent = _parent.transform;
            _objectClone.name = item.name;
            // A deactivated object is no longer returned by FindGameObjectsWithTag, so a later
            // launch does not spawn it twice.
            item.SetActive(false);
        }

        //Mettre les murs dans le level
        GameObject.Find("Blocs").transform.parent = _levelWalls.transform; 

        // BuildController stops all editing input while this is true.
        _playTest = !_playTest; //Bool pour le test de niveau

        _level.SetActive(_playTest);    //Le niveau en test
        _editor.SetActive(!_playTest);  //L'editeur peut changer de place

        Bibliotheque.refillDictionary();    //Remettre les champs de la bibliotheque en place
        SoundScript.instance.CheckTheSounds();
    }
}
