// Stand-in for Cinemachine's CinemachineVirtualCamera and LensSettings: the lens holds the values set on it; no camera is driven.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }
}
