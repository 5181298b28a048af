using UnityEngine;

/*
 *		Script pour changer la sprite des blocs 
 *		
 */

public class BlocScript : MonoBehaviour {

    public int typeBloc;    //Le numero par type (droite, ligne, etc.)
    public int orientation; //Son orientation
    private int length;

    //Tableaux d'images pour les blocs
    private Sprite[] imgBlocs;

    //Bloc de ce type
    private SpriteRenderer myBloc;

    public bool movings;

    void Start () {
        myBloc = GetComponent<SpriteRenderer>();
        // Sprite count per type: below 2 gives 2, 2 to 4 gives 4, 5 and above gives 3. typeBloc
        // must be set before Start, which picks the array once.
        if (typeBloc < 2)
            length = 2;
        else if (typeBloc < 5)
            length = 4;
        else
            length = 3;

        if (!movings)
            imgBlocs = GameObject.Find("TabLights").GetComponent<TabLights>().getTab(typeBloc, length, 0);
        else
            imgBlocs = GameObject.Find("TabLightsMovings").GetComponent<TabLights>().getTab(typeBloc, length, 0);
    }
	
    //Methode an anomation de rotation a soi-meme
    public void changeBloc(int sens) {
        //On change l'orientation en fonction du sens indiqué
        if (sens == 1) {
            // Orientation stays in 1..4: +1 from 4 wraps to 1, -1 from 1 wraps to 4, sens 2 turns
            // half way (1↔3, 2↔4). Other values keep it but still refresh the sprite.
            orientation++;
            if (orientation > 4) { //On boucle sur 4
                orientation = 1;
            }
        }else if (sens == -1) {
            orientation--;
            if (orientation < 1) {  //Idem ici
                orientation = 4;
            }
        }else if (sens == 2){
            if (orientation < 3)
                orientation += 2;
            else
                orientation -= 2;
        }

        //A chaque fois, on regarde le blocs et on adapte sa sprite pour son type puis son orientation
        if (typeBloc < 2) {
            // Two sprites only: orientations 1 and 4 share one, 2 and 3 the other.
            if (orientation == 1 || orientation == 4) {   
                myBloc.sprite = imgBlocs[0];
            }
            if (orientation == 2 || orientation == 3) {
                myBloc.sprite = imgBlocs[1];
            }
        }else if (typeBloc < 5) {
            // Expects orientation already in 1..4; orientation 3 uses index 2.
            myBloc.sprite = imgBlocs[orientation - 1];  //Changement de la sprite
        }
        else{
            // Orientations 2 and 3 share the middle sprite.
            if (orientation == 1) {
                myBloc.sprite = imgBlocs[0];
            }else if (orientation == 4) {
                myBloc.sprite = imgBlocs[2];
            }
            else {
                myBloc.sprite = imgBlocs[1];
            }
        }
    }

    /// <summary>
    /// Only stores the fields; the sprite array and length chosen in Start are not refreshed.
    /// </summary>
    public void SetUpBloc(int type, int orient) {
        typeBloc = type;
        orientation = orient;
    }
}
