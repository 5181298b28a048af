using UnityEngine;

/*
 *		Script pour changer la sprite dans les tableaux de images total (bloc ou lumiere)
 *		
 */

public class ImageRotationScript : MonoBehaviour {

    public bool _break = true;
    public int typeImage;
    public int numImage;
    private int length;

    //Tableaux d'images pour faire l'animation, type des blocs et leur numéro.
    private Sprite[] mySprites;

    private void Awake() {
        
    }

    // Use this for initialization
    void Start() {
        if (typeImage == 1) //Les lumieres ne doivent pas creer de bugs quand elles sont plus la
            length = 4;
        // Types other than 1 and 2 leave length at 0.
        if (typeImage == 2)
            length = 3;

        // With _break off nothing is loaded and changeSprite does nothing; value must be a valid
        // index into the returned array.
        if(_break)
            mySprites = GameObject.Find("TabLights").GetComponent<TabLights>().getTab(numImage, length, typeImage);

    }

    //Methode pour changer de sprite dans le tableau correspondant pour les anims
    public void changeSprite(int value) {
        if(_break)
            GetComponent<SpriteRenderer>().sprite = mySprites[value];
    }
}
