using UnityEngine;
using System.IO;

/// <summary>
/// Saves one PNG of the rendered frame the first time this camera finishes rendering.
/// </summary>
public class CaptureScript : MonoBehaviour
{
    int width1;
    int height1;

    Texture2D tex;
    bool grab = true;

	// Use this for initialization
	void Awake ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// OnPostRender runs after this camera has rendered, so ReadPixels copies the finished frame.
    /// </summary>
    void OnPostRender()
    {
        if (grab)
        {
            width1 = Screen.width;
            height1 = Screen.height;
            tex = new Texture2D(width1, height1, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, width1, height1), 0, 0);
            tex.Apply();

            byte[] bytes = tex.EncodeToPNG();
            // The texture is destroyed right after encoding; only the PNG bytes are kept.
            Destroy(tex);

            // Cleared before the files are written, so later frames are not saved even when a
            // write fails.
            grab = false;

            File.WriteAllBytes(Application.dataPath + "/SavedScreen.png", bytes);
            File.WriteAllBytes(Application.dataPath + "/Resources/SavedScreen.png", bytes);
        }
    }


}
