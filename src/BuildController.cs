/*
 * Drives block placement in the level editor. Tab flips the static _type between 1 (Create) and -1
 * (Move). In create mode, a left click that is not over an editor element spawns a bloc snapped to
 * a 0.5 grid. Each new bloc takes its sprite, rotation and BlocScript type/orientation from which
 * of its four neighbours exist, and then those neighbours are recomputed the same way. The mouse
 * flags and _onSomething are static and shared with DragAndDrop, which sets _onSomething on hover
 * and reads the flags to delete elements or keep painting blocs. All input is ignored while
 * GenerateLevel._playTest or _onUI is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/*
 *		Scripts de controle de la construction des niveaux
 *		
 */

//Script principal qui controle la création des blocs dans l'editeur
public class BuildController : MonoBehaviour {
    /// <summary>
    /// True while the pointer is over a DragAndDrop element, so that a left click there does not
    /// create a bloc underneath it.
    /// </summary>
    public static bool _onSomething;
    /// <summary>
    /// Held state of the left button; DragAndDrop.OnMouseExit reads it to keep creating blocs while
    /// the button stays down.
    /// </summary>
    public static bool _mouse1IsDown;
    /// <summary>
    /// Held state of the right button; DragAndDrop destroys any element the pointer enters while
    /// this is true.
    /// </summary>
    public static bool _mouse2IsDown;
    public static bool _onUI;
    public Text _textInfo;
    /// <summary>
    /// Mode switch: 1 creates and -1 moves. Update only flips its sign.
    /// </summary>
    public static int _type = 1;
    public static LayerMask _layerBloc;
    /// <summary>
    /// Loaded once in Awake and instantiated by CreateBloc; bloc_clone keeps the last bloc created.
    /// </summary>
    public static GameObject bloc_prefab;
    public static GameObject bloc_clone;
    public static Vector3 posBloc;
    /// <summary>
    /// Counter appended to each new bloc's name and incremented after every creation.
    /// </summary>
    public static int i = 0;
    

    private void Awake() {
        bloc_prefab = Resources.Load("Level Editor/Blocs/Bloc") as GameObject;
    }

    private void Start() {
        _textInfo.text = "Create";
        // Only bit 13 is set, so the overlap tests in this class only count colliders on layer 13
        // as blocs.
        _layerBloc = 1 << 13;        
    }

    private void Update () {
        //Controle pour le type de bloc a creer
        if (!GetComponent<GenerateLevel>()._playTest) {  //Seulement si le niveau n'est pas a l'etat de test
            if (!_onUI) {
                if (Input.GetKeyDown(KeyCode.Tab)) {
                    // Multiplying by -1 toggles between 1 and -1, and the label follows the new
                    // value.
                    _type *= -1;
                    if (_type == -1)
                        _textInfo.text = "Move";
                    if (_type == 1)
                        _textInfo.text = "Create";
                }

                //Creation d'un bloc
                if (_type == 1) {
                    // Creation happens only on the press frame; while the button stays down,
                    // DragAndDrop continues placing blocs through CreateBloc2.
                    if (Input.GetMouseButtonDown(0) && !_onSomething) {
                        _mouse1IsDown = true;
                        CreateBloc();
                    }
                }
                // The release checks run in both modes, so the flags are cleared even after
                // switching to Move.
                if (Input.GetMouseButtonUp(0))
                    _mouse1IsDown = false;
                //Suppression du bloc pointé
                if (Input.GetMouseButtonDown(1))
                    _mouse2IsDown = true;
                if (Input.GetMouseButtonUp(1))
                    _mouse2IsDown = false;
            }
        }
    }

    //Methode de creation d'un bloc
    public static void CreateBloc() {
        // Checked again here because CreateBloc2 calls this after a delay, by which time the
        // pointer may be over an element.
        if (!_onSomething) {
            posBloc = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Snaps to the nearest multiple of 0.5 and forces z to 0. For example, x 1.3 gives 1.3
            // / 0.5 = 2.6, which rounds to 3, times 0.5 = 1.5. Mathf.Round sends halves to the
            // even integer, so 1.25 becomes 1.0.
            posBloc = new Vector3(Mathf.Round(posBloc.x / 0.5f) * 0.5f, Mathf.Round(posBloc.y / 0.5f) * 0.5f, 0);

            //Instantiation du bloc au nouvel emplacement
            bloc_clone = Instantiate(bloc_prefab, new Vector3(posBloc.x, posBloc.y, 0), new Quaternion());

            //Modifier le bloc en fonction de ceux deja preset en haut, en bas, a dta et a gauche
            ChangePrefab(bloc_clone);

            //Verifier si il y a des blocs autour, et changer ceux ci pour les modifier en fonction de s'il y a un bloc en haut, en bas, a gauche ou a droite
            CheckOthersBloc(bloc_clone);

            // Blocs are gathered under the "Blocs" object, which GenerateLevel.LaunchLevel moves
            // into the level walls for play testing.
            bloc_clone.transform.parent = GameObject.Find("Blocs").transform;
            bloc_clone.name = "bloc "+i;
            i++;
        }
    }

    //Methode de verification d'autres blocs aux alentours du bloc precedement creer
    public static void CheckOthersBloc(GameObject bloc) {
        // Each probe is a 0.05-radius circle one grid step (0.5) away, so it only catches a bloc
        // on that neighbouring cell; each bloc found is recomputed with ChangePrefab.
        Collider2D hitTop = Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x, bloc.transform.position.y + 0.5f), 0.05f, _layerBloc);
        if (hitTop != null)
            ChangePrefab(hitTop.gameObject);

        Collider2D hitRight = Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x + 0.5f, bloc.transform.position.y), 0.05f, _layerBloc);
        if (hitRight != null)
            ChangePrefab(hitRight.gameObject);

        Collider2D hitBot = Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x, bloc.transform.position.y - 0.5f), 0.05f, _layerBloc);
        if (hitBot != null)
            ChangePrefab(hitBot.gameObject);

        Collider2D hitLeft = Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x - 0.5f, bloc.transform.position.y), 0.05f, _layerBloc);
        if (hitLeft != null)
            ChangePrefab(hitLeft.gameObject);
    }

    /// <summary>
    /// Encodes which neighbours exist as a sum of weights: top 1, right 3, bottom 7, left 12. Each
    /// of the 16 subsets gives a different sum (0, 1, 3, 4, 7, 8, 10, 11, 12, 13, 15, 16, 19, 20,
    /// 22, 23), and the switch has one case for each.
    /// </summary>
    public static void ChangePrefab(GameObject bloc) {
        int somme = 0;

        // Looked up by name on every call; a StockImages object must exist in the scene, or the
        // sprite lookups below throw a NullReferenceException.
        GameObject imgsBlocs = GameObject.Find("StockImages");

        if (Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x, bloc.transform.position.y + 0.5f), 0.05f, _layerBloc))
            somme++;
        if (Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x + 0.5f, bloc.transform.position.y), 0.05f, _layerBloc))
            somme+=3;
        if (Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x, bloc.transform.position.y - 0.5f), 0.05f, _layerBloc))
            somme+=7;
        if (Physics2D.OverlapCircle(new Vector2(bloc.transform.position.x - 0.5f, bloc.transform.position.y), 0.05f, _layerBloc))
            somme+=12;
        Debug.Log(somme);
        // Each case sets a world 0 sprite, a z rotation, and the type/orientation that
        // BlocScript.changeBloc later uses to pick its rotation sprites. For example, neighbours
        // above and to the left give 1 + 12 = 13, which selects sprite 7, 180 degrees, type 4 and
        // orientation 3.
        switch (somme) {

            case (0):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[0];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bloc.GetComponent<BlocScript>().SetUpBloc(3, 1);
                break;  //ND

            case (7):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[1];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bloc.GetComponent<BlocScript>().SetUpBloc(2, 1);
                break; //droiteVert

            case (12):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[2];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                bloc.GetComponent<BlocScript>().SetUpBloc(2, 2);
                break; //droiteBleu

            case (1):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[3];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                bloc.GetComponent<BlocScript>().SetUpBloc(2, 3);
                break;  //droiteMauve

            case (3):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[4];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                bloc.GetComponent<BlocScript>().SetUpBloc(2, 4);
                break; //droiteRouge

            case (10):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[5];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bloc.GetComponent<BlocScript>().SetUpBloc(4, 1);
                break; //courbeVert

            case (19):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[6];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                bloc.GetComponent<BlocScript>().SetUpBloc(4, 2);
                break;  //courbeBleu

            case (13):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[7];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                bloc.GetComponent<BlocScript>().SetUpBloc(4, 3);
                break;  //courbeMauve

            case (4):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[8];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                bloc.GetComponent<BlocScript>().SetUpBloc(4, 4);
                break; //courbeRouge

            // For types 0, 2 and 4, orientations 1 to 4 go with rotations 0, -90, 180 and 90. Type
            // 1 differs: orientation 2 is at 180 and orientation 1 is at -90.
            case (8):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[9];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                bloc.GetComponent<BlocScript>().SetUpBloc(1, 2);
                break;  //ligneVert

            case (15):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[10];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                bloc.GetComponent<BlocScript>().SetUpBloc(1, 1);
                break;  //ligneBleu

            case (22):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[11];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bloc.GetComponent<BlocScript>().SetUpBloc(0, 1);
                break;  //HoriVert

            case (20):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[12];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                bloc.GetComponent<BlocScript>().SetUpBloc(0, 2);
                break;  //etoile3Vert

            // Sums 20 and 16 share sprite 12, and sums 22 and 11 share sprite 11; only the
            // rotation and orientation differ.
            case (16):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[12];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                bloc.GetComponent<BlocScript>().SetUpBloc(0, 3);
                break;  //etoile3Bleu

            case (11):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[11];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                bloc.GetComponent<BlocScript>().SetUpBloc(0, 4);
                break; //HoriOrange

            // With all four neighbours present, BlocScript is disabled instead of set up, so its
            // type and orientation keep their previous values.
            case (23):
                bloc.GetComponent<SpriteRenderer>().sprite = imgsBlocs.GetComponent<StockImages>()._worlds[0]._blocs[13];
                bloc.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bloc.GetComponent<BlocScript>().enabled = false;
                break;  //etoile4Blanc
        }
    }

    /// <summary>
    /// Started as a coroutine by DragAndDrop.OnMouseExit while the left button is held. After 0.02
    /// s it places a bloc under the current pointer, still subject to the _onSomething check in
    /// CreateBloc.
    /// </summary>
    public static IEnumerator CreateBloc2() {
        yield return new WaitForSeconds(0.02f);
        CreateBloc();
    }

    /// <summary>
    /// While _onUI is true, Update reads no keys or mouse buttons at all.
    /// </summary>
    public void SetOnUI(bool value) {
        _onUI = value;
    }
}
