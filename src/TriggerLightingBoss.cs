/*
 * The "lightBoss" switch starts a ramp in which FixedUpdate raises _lightObj's light intensity by
 * 0.04 per step until it passes 4, then clamps it at 4.
 */
using UnityEngine;

public class TriggerLightingBoss : MonoBehaviour
{

    private bool _light;
    private float _valueLight;
    public GameObject _lightObj;

    // Use this for initialization
    void Start()
    {
        if (SwitchController.interrupteurs.ContainsKey("lightBoss"))
        {
            SwitchController.interrupteurs.Remove("lightBoss");
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (SwitchController.interrupteurs.ContainsKey("lightBoss"))
        {
            if (SwitchController.interrupteurs["lightBoss"])
            {
                Lighten();
                SwitchController.TurnSwitch("lightBoss", false);
            }
        }
    }

    /// <summary>
    /// Starting from 0, reaching the cap takes about 100 fixed steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (_light)
        {
            _lightObj.GetComponent<Light>().intensity += _valueLight;
            if (_lightObj.GetComponent<Light>().intensity > 4)
            {
                // Stops the ramp and clamps the intensity, since the last step can overshoot 4.
                _light = false;
                _lightObj.GetComponent<Light>().intensity = 4;
            }
        }
    }

    void Lighten()
    {
        _light = true;
        _valueLight = 0.04f;
    }
}
