// Stand-in for Cinemachine (camera rigs): components that keep the values set on them; the cameras themselves are not rendered here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
    }
}
