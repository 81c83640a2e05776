// Stand-in for Unity's Standard Assets (UnityStandardAssets): components that keep the values set on them; nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class HandHeldCam : MonoBehaviour
    {
    }
}
