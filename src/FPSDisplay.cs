/*
 * Keeps an exponentially smoothed frame time, updated each Update, and draws it each GUI pass in
 * green at the top-left as milliseconds and frames per second.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Moves the average one tenth of the way toward the latest frame time; for example, an
        // average of 0.020 and a 0.010 frame give 0.019.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width,
            h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Integer division scales both values to the screen; a 1080-pixel-high screen gives a
        // 21-pixel-tall label and a font size of 43.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color(0.0f, 0.9f, 0.25f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
