// Stand-in for the camera image effects of Unity's standard assets that PostProcessHandler switches by name.
// There is no renderer here, so each only holds its enabled state.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : MonoBehaviour { }
    public class EdgeDetection : MonoBehaviour { }
    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }
    public class SepiaTone : MonoBehaviour { }
    public class BloomOptimized : MonoBehaviour { }
    public class NoiseAndGrain : MonoBehaviour { }
    public class Grayscale : MonoBehaviour { }
    public class Blur : MonoBehaviour { }
}
