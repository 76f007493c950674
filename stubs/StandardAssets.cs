// Stand-in for Unity's Standard Assets (not the package itself): the follow camera, the water's
// quality setting and cross-platform input, which hands on to Input as a desktop build does.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>Keeps its rig on the target's position while enabled; the rig's rotation stays.</summary>
    public class AutoCam : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target != null) transform.position = target.position;
        }
    }
}

namespace UnityStandardAssets.Water
{
    public enum WaterQuality { High = 2, Medium = 1, Low = 0 }

    public class WaterBase : MonoBehaviour
    {
        public WaterQuality waterQuality = WaterQuality.High;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
