/*
 * Animates camera image effects while activated. A fisheye, a motion blur, a blur and a vortex
 * each run their own cycle: ramp in, hold or oscillate, ramp out, wait a random 6 to 13 seconds,
 * then ramp in again. Each effect's phase lives in a float flag (1 in, -1 out, 0 waiting);
 * FixedUpdate reads it every physics step, and a Launch coroutine sets it after a delay.
 * ActivateFilter(true) starts all four cycles. ActivateFilter(false) stops FixedUpdate from
 * touching the effects and disables them, including the second vortex and the bloom, which are
 * never animated.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;

public class FilterController : MonoBehaviour
{
  

    private BloomOptimized _bloomScript;
    private Vortex _vortexScript;
    private Vortex _vortexScript2;
    private BlurOptimized _blurScript;

    private MotionBlur _motionBlurScript;
    private Fisheye _fisheyeScript;

    /// <summary>
    /// Fisheye phase: 1 ramps in, -1 ramps out, 0 waits for a Launch coroutine; the other effect
    /// flags work the same way.
    /// </summary>
    private float _fishEffect1;
    public float _fishX;
    public float _fishY;

    private float _motionEffect1;
    public float _motionValue;



    private float _blurEffect1;
    public float _blurValue;
    private float _valueBlur;
    /// <summary>
    /// Ramp-in time, drawn from 0.5 to 2 seconds each cycle; ramp-out always takes
    /// _durationBlurOut.
    /// </summary>
    private float _durationBlurIn;
    private float _durationBlurOut = 1;
    /// <summary>
    /// Peak blurSize; blurIterations peaks at this divided by 2.5.
    /// </summary>
    private float _maxIterations = 3;



    private float _vortexEffect1;
    public float _vortexAngle;
    private float _valueVortex;
    /// <summary>
    /// Seconds spent oscillating in the current cycle, reset once the vortex has settled back near
    /// zero.
    /// </summary>
    private float _timeVortex;
    private float _durationVortex = 4;

    /// <summary>
    /// The vortex angle swings between these limits, in the direction given by _sensVortex (-1
    /// decreasing, 1 increasing).
    /// </summary>
    private float _angleMin = -100;
    private float _angleMax = 75;

    private int _sensVortex = -1;

    private float _totalDurationVortex = 20;

    /// <summary>
    /// While true, FixedUpdate does nothing; Launch coroutines may still change the phase flags,
    /// but nothing is applied.
    /// </summary>
    private bool _stopAll = true;

    // Use this for initialization
    void Start()
    {
        _fisheyeScript = GetComponent<Fisheye>();
        _motionBlurScript = GetComponent<MotionBlur>();
        _blurScript = GetComponent<BlurOptimized>();

        // Needs two Vortex components on this object; the second one found is animated, and the
        // first is only disabled in StopAll.
        _vortexScript = GetComponents<Vortex>()[1];
        _vortexScript2 = GetComponents<Vortex>()[0];

        _bloomScript = GetComponent<BloomOptimized>();
    }

    void FixedUpdate()
    {

        if (!_stopAll)
        {
            // strengthX rises by half a unit per second, so it reaches 1 after about 2 s with
            // strengthY near 0.5, then holds for 3 to 8 s.
            if (_fishEffect1 == 1)
            {
                _fisheyeScript.enabled = true;
                if (_fisheyeScript.strengthX < 1)
                {
                    _fisheyeScript.strengthX += Time.deltaTime / 2;
                    _fisheyeScript.strengthY += Time.deltaTime / 4;
                }
                else
                {
                    // The Launch coroutines set the flag to 0 before their first yield, so
                    // reaching a limit starts only one coroutine rather than one per step.
                    StartCoroutine(LaunchFisheyeEffect(-1, Random.Range(3f, 8f)));
                }
            }
            if (_fishEffect1 == -1)
            {
                if (_fisheyeScript.strengthX > 0)
                {
                    _fisheyeScript.strengthX -= Time.deltaTime / 2;
                    _fisheyeScript.strengthY -= Time.deltaTime / 4;
                }
                else
                {
                    _fisheyeScript.enabled = false;
                    StartCoroutine(LaunchFisheyeEffect(1, Random.Range(6f, 13f)));
                }
            }



            if (_motionEffect1 == 1)
            {
                _motionBlurScript.enabled = true;
                // Rising by 1/8 per second takes about 6.8 s to reach 0.85; falling by 1 per
                // second clears it in about 0.85 s.
                if (_motionBlurScript.blurAmount < 0.85f)
                {
                    _motionBlurScript.blurAmount += Time.deltaTime / 8;
                }
                else
                {
                    StartCoroutine(LaunchMotionEffect(-1, 3.5f));
                }
            }
            if (_motionEffect1 == -1)
            {
                if (_motionBlurScript.blurAmount > 0)
                {
                    _motionBlurScript.blurAmount -= Time.deltaTime;
                }
                else
                {
                    _motionBlurScript.enabled = false;
                    StartCoroutine(LaunchMotionEffect(1, Random.Range(6f, 13f)));
                }
            }



            if (_blurEffect1 == 1)
            {
                _blurScript.enabled = true;
                if (GetComponent<BlurOptimized>().blurSize <= _maxIterations)
                {
                    // _valueBlur is a per-step amount sized so the ramp lasts the chosen duration;
                    // blurSize ends a little past _maxIterations and is clamped to it before a
                    // one-second hold.
                    _blurScript.blurSize += _valueBlur;
                    _blurScript.blurIterations += _valueBlur / 2.5f;
                }
                else
                {
                    _blurScript.blurIterations = _maxIterations / 2.5f;
                    _blurScript.blurSize = _maxIterations;
                    StartCoroutine(LaunchBlurEffect(-1, 1));
                }
            }
            if (_blurEffect1 == -1)
            {
                if (GetComponent<BlurOptimized>().blurSize > 0)
                {
                    _blurScript.blurSize -= _valueBlur;
                    _blurScript.blurIterations -= _valueBlur / 2.5f;
                }
                else
                {
                    _blurScript.blurSize = 0;
                    _blurScript.blurIterations = 0;
                    _blurScript.enabled = false;
                    StartCoroutine(LaunchBlurEffect(1, Random.Range(6f, 13f)));
                }
            }



            if (_vortexEffect1 == 1)
            {
                _vortexScript.enabled = true;
                // Oscillates for _totalDurationVortex seconds, then switches to the return phase
                // with no delay.
                _timeVortex += Time.fixedDeltaTime;
                if (_timeVortex <= _totalDurationVortex)
                {
                    if (_sensVortex == -1)
                    {
                        if (_vortexScript.angle > _angleMin)
                        {
                            _vortexScript.angle -= _valueVortex;
                        }
                        else
                        {
                            _sensVortex = 1;
                        }
                    }
                    else
                    {
                        if (_vortexScript.angle < _angleMax)
                        {
                            _vortexScript.angle += _valueVortex;
                        }
                        else
                        {
                            _sensVortex = -1;
                        }
                    }
                }
                else
                {
                    StartCoroutine(LaunchVortexEffect(-1, 0));
                }
            }
            if (_vortexEffect1 == -1)
            {
                // Moves back toward zero by _valueVortex per step and stops within one degree of
                // it; _valueVortex is at most 1.5, so it cannot jump over that two-degree window.
                if (_vortexScript.angle > 1 || _vortexScript.angle < -1)
                {
                    if (_vortexScript.angle > 0)
                    {
                        _vortexScript.angle -= _valueVortex;
                    }
                    else
                    {
                        if (_vortexScript.angle < 0)
                        {
                            _vortexScript.angle += _valueVortex;
                        }
                    }
                }
                else
                {
                    _timeVortex = 0;
                    _vortexScript.enabled = false;
                    StartCoroutine(LaunchVortexEffect(1, Random.Range(6f, 13f)));
                }
            }
        }
    }

    IEnumerator LaunchFisheyeEffect(float value, float timeWait)
    {
        _fishEffect1 = 0;
        yield return new WaitForSeconds(timeWait);
        _fishEffect1 = value;
    }

    IEnumerator LaunchMotionEffect(float value, float timeWait)
    {
        _motionEffect1 = 0;
        yield return new WaitForSeconds(timeWait);
        _motionEffect1 = value;
    }

    IEnumerator LaunchBlurEffect(float value, float timeWait)
    {
        _blurEffect1 = 0;
        yield return new WaitForSeconds(timeWait);
        _blurEffect1 = value;
        if (value == 1)
        {
            _durationBlurIn = Random.Range(0.5f, 2);
            CalculateValueBlur(_durationBlurIn);
        }
        else
        {
            CalculateValueBlur(_durationBlurOut);
        }
    }

    void CalculateValueBlur(float duration)
    {
        // Assumes 0.02 s per FixedUpdate, e.g. a duration of 1 gives 50 steps of 3/50 = 0.06.
        _valueBlur = _maxIterations / (duration / 0.02f);
    }

    IEnumerator LaunchVortexEffect(float value, float timeWait)
    {
        _vortexEffect1 = 0;
        yield return new WaitForSeconds(timeWait);
        _vortexEffect1 = value;
        // The oscillation length (6 to 20 s) and the swing speed are both redrawn on every launch,
        // including the return phase.
        _totalDurationVortex = Random.Range(6f, 20f);
        
        _durationVortex = Random.Range(1f,3f);
        CalculateValueVortex();
    }

    void CalculateValueVortex()
    {
        // E.g. _durationVortex 1.5 gives 75 steps of 1 degree, so going from 0 to _angleMax takes
        // about 1.5 s.
        _valueVortex = _angleMax / (_durationVortex / 0.02f);
    }


    /// <summary>
    /// Each true call starts all four effects with their own 6 to 13 s delays.
    /// </summary>
    public void ActivateFilter(bool value)
    {
        if (value)
        {
            _stopAll = false;

            StartCoroutine(LaunchFisheyeEffect(1, Random.Range(6f, 13f)));
            StartCoroutine(LaunchMotionEffect(1, Random.Range(6f, 13f)));
            StartCoroutine(LaunchBlurEffect(1, Random.Range(6f, 13f)));
            StartCoroutine(LaunchVortexEffect(1, Random.Range(6f, 13f)));
        }
        else
        {
            StopAll();
        }
    }

    void StopAll()
    {
        _stopAll = true;
        _fisheyeScript.enabled = _motionBlurScript.enabled = _blurScript.enabled = _vortexScript.enabled = _vortexScript2.enabled = _bloomScript.enabled = false;

    }


}
