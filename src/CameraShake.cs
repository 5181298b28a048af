/*
 * Shakes a camera and rumbles the first XInput gamepad, with the shake falling off by a fixed
 * decay each physics update. Shake captures the camera, its starting position and the parameters,
 * then turns the effect on. FixedUpdate jitters the camera in x and y until the counter reaches
 * zero. It then either restores the intensity when _loop is set, or stops and zeroes the rumble.
 * StopShake ends both the shake and the rumble at once.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private int _numCutscene;
    private Camera _cible;
    private float _decay;
    private float _intensity;

    private Vector3 originPosition;
    private Quaternion originRotation;

    private float shake_decay;
    private float shake_intensity;
    private float _pause;
    private float _stockIntensity;

    private bool isShake;
    private bool _suite;
    private bool _onDuree;
    private float shake_duree;
    public bool _loop;
    private float _vibrationIntensity;
    
    void Start()
    {
        isShake = false;
    }

    void FixedUpdate()
    {
        if (isShake)
        {
            // In duration mode shake_duree counts down while the amplitude stays fixed; otherwise
            // the amplitude itself decays. With intensity 0.5 and decay 0.05, the amplitude runs
            // 0.5, 0.45 and so on, ending after 10 updates.
            if ((shake_duree > 0 && _onDuree) || (shake_intensity > 0 && !_onDuree))
            {
                XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, _vibrationIntensity, _vibrationIntensity);
                // While the camera scrolls, offsets are added to its current position so it keeps
                // following. Otherwise they are taken from the position saved in Shake so the
                // jitter does not drift.
                if(_cible.GetComponent<SmoothCamera2D>().activeScroll)
                {
                    _cible.transform.position = new Vector3(_cible.transform.position.x + Random.insideUnitSphere.x * shake_intensity, _cible.transform.position.y + Random.insideUnitSphere.y * shake_intensity, _cible.transform.position.z);
                } else
                {
                    _cible.transform.position = new Vector3(originPosition.x + Random.insideUnitSphere.x * shake_intensity, originPosition.y + Random.insideUnitSphere.y * shake_intensity, _cible.transform.position.z);
                }
                if (_onDuree)
                {
                    shake_duree -= shake_decay;
                }
                else
                {
                    shake_intensity -= shake_decay;
                }
            } else
            {
                // With _loop set, only the intensity is restored, and the follow-up below starts
                // again at the end of every cycle.
                if (_loop)
                {
                    shake_intensity = _stockIntensity;
                }
                else
                {
                    isShake = false;
                    XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
                }
                if (_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "Shake"));
                }
            }
        }
    }

    public void StopShake()
    {
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
        shake_intensity = 0f;
        shake_duree = 0f;
        isShake = false;
    }

    //start shake effect with given param
    public void Shake(GameObject cible, float decay, float intensity, bool suite=false, float pause=0f, int numCutscene=0, bool onDuree=false)
    {
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;
        // Rumble strength is 0.2 for intensities below 0.1 and intensity / 1.5 otherwise, so 0.6
        // gives 0.4.
        if (intensity < 0.1)
        {
            _vibrationIntensity = 0.2f;
        }
        else
        {
            _vibrationIntensity = intensity / 1.5f;
        }
        _cible = cible.GetComponent<Camera>();
        originPosition = _cible.transform.position;

        // An intensity of exactly 0 stops any running shake, and the assignments below then leave
        // every counter at 0.
        if (intensity == 0)
        {
            StopShake();
        }
        else
        {
            isShake = true;
        }

        _onDuree = onDuree;
        shake_duree = intensity;
        shake_intensity = intensity;
        _stockIntensity = intensity;
        // A decay of 0 keeps the amplitude constant, so the shake runs until StopShake or a new
        // Shake call.
        shake_decay = decay;
    }

    [System.Serializable]
    public class ShakeCameraData : ActionCinematic
    {
        //variables publiques pour la secousse de la camera
        public float _decay;
        public float _intensity;

        //Constructeur de l'action
        public ShakeCameraData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        //Le lancement de la secousse
        public override void Launch()
        {
            // Cutscene shakes always use decaying intensity, not duration mode.
            _cible.GetComponent<CameraShake>().Shake(_cible, _decay, _intensity, _suite, _pause, _numCutscene, false);
        }
    }
}
