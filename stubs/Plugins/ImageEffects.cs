// Stand-in for Unity's standard-assets image effects: camera components with the fields the
// scripts set; nothing is drawn. blurIterations is a float because FilterController adds floats.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
    public class TiltShift : MonoBehaviour { }

    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3;
        public float blurIterations = 2;
    }

    public class Fisheye : MonoBehaviour
    {
        public float strengthX = 0.05f;
        public float strengthY = 0.05f;
    }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount = 0.8f;
    }

    public class Vortex : MonoBehaviour
    {
        public float angle = 50;
    }
}
