// Stand-in for Cinemachine (camera rigs): components that keep the values set on them; the cameras themselves are not rendered here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_LookAt;
        public Transform m_Follow;

        public Transform LookAt
        {
            get => m_LookAt;
            set => m_LookAt = value;
        }

        public Transform Follow
        {
            get => m_Follow;
            set => m_Follow = value;
        }
    }
}
