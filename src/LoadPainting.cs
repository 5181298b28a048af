/*
 * On Start, loads SavedScreen.png from the data folder, if it exists, into a texture via a file
 * URL, wraps the whole texture in a centered sprite, and puts it on _paint's SpriteRenderer.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadPainting : MonoBehaviour
{
    private Sprite painting_sprite;

    public GameObject _paint;
    
    void Awake ()
	{
        
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(Startit());      
	}
	
	IEnumerator Startit()
	{
        if (File.Exists(Application.dataPath + "/SavedScreen.png"))
        {
            // The 4x4 size is only a placeholder, as LoadImageIntoTexture resizes the texture to
            // the image.
            Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            WWW www = new WWW("File://" + Application.dataPath + "/SavedScreen.png");
            yield return www;
            www.LoadImageIntoTexture(tex);
            painting_sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            _paint.GetComponent<SpriteRenderer>().sprite = painting_sprite;
        }
    }
}
