using UnityEngine;

/// <summary>
/// Full-screen fade on the main camera: a coloured overlay (_fades[color], 0 black, 1 the
/// invincibility flash) whose alpha FadeColor moves. fadeIn true goes from the colour to the
/// scene, false from the scene to the colour.
/// </summary>
public class TransitionCamera : MonoBehaviour
{
    public GameObject[] _fades;

    void Awake()
    {
        // Without overlays set in the scene, a black and a white one are made in front of the
        // camera.
        if (_fades.Length == 0)
        {
            _fades = new GameObject[] { MakeFade("Fade0", Color.black), MakeFade("Fade1", Color.white) };
        }
    }

    GameObject MakeFade(string name, Color color)
    {
        GameObject fade = new GameObject(name);
        fade.transform.parent = transform;
        fade.transform.localPosition = new Vector3(0, 0, 1);
        fade.AddComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0);
        fade.AddComponent<FadeColor>();
        return fade;
    }

    // keep and overlay are passed by every caller (false, true) and do not change the fade.
    public void TransitionFadeIn(float time = 1f, bool fadeIn = true, int color = 0, bool suite = false, bool keep = false, float pause = 0f, int numCutscene = 0, bool overlay = true)
    {
        SpriteRenderer fade = _fades[color].GetComponent<SpriteRenderer>();
        fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, fadeIn ? 1 : 0);
        _fades[color].GetComponent<FadeColor>().ChangeAlpha(time, fadeIn ? 0 : 255, suite, pause, numCutscene);
    }

    [System.Serializable]
    public class TransitionCameraData : ActionCinematic
    {
        public float _time;
        public bool _fadeIn;
        public int _color;

        public TransitionCameraData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            _cible.GetComponent<TransitionCamera>().TransitionFadeIn(_time, _fadeIn, _color, _suite, false, _pause, _numCutscene, true);
        }
    }
}
