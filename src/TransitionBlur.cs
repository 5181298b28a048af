/*
 * Runs the blur as a coroutine on this component. It enables BlurOptimized, steps blurSize and
 * blurIterations every 0.02 s until blurSize passes its goal, then snaps both to the end values.
 * The effect stays on only after blurring in. With suite, it hands over to the cutscene manager's
 * WaitPause.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Blur transition on the camera's BlurOptimized: blurIn ramps the blur up to _maxIterations over
/// duration, otherwise down to none, stepping every 0.02 s as FilterController does.
/// </summary>
public class TransitionBlur : MonoBehaviour
{
    public float _maxIterations = 3;

    public void Blur(float duration, bool blurIn, bool suite = false, float pause = 0f, int numCutscene = 0)
    {
        StartCoroutine(Blurring(duration, blurIn, suite, pause, numCutscene));
    }

    IEnumerator Blurring(float duration, bool blurIn, bool suite, float pause, int numCutscene)
    {
        BlurOptimized blur = GetComponent<BlurOptimized>();
        blur.enabled = true;
        // The step has at least one tick: duration 1 gives 50 ticks, so with _maxIterations 3
        // blurSize moves 0.06 per tick. The step ignores the starting blurSize.
        float valueBlur = _maxIterations / Mathf.Max(1, duration / 0.02f);
        while (blurIn ? blur.blurSize < _maxIterations : blur.blurSize > 0)
        {
            blur.blurSize += blurIn ? valueBlur : -valueBlur;
            blur.blurIterations += (blurIn ? valueBlur : -valueBlur) / 2.5f;
            yield return new WaitForSeconds(0.02f);
        }
        // Setting the end values after the loop removes the overshoot of the last step.
        blur.blurSize = blurIn ? _maxIterations : 0;
        blur.blurIterations = blurIn ? _maxIterations / 2.5f : 0;
        blur.enabled = blurIn;
        if (suite)
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "Blur"));
    }

    [System.Serializable]
    public class TransitionBlurData : ActionCinematic
    {
        public float _duration;
        public bool _blurIn;

        public TransitionBlurData(int numCutscene = 0) : base()
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            _cible.GetComponent<TransitionBlur>().Blur(_duration, _blurIn, _suite, _pause, _numCutscene);
        }
    }
}
