/*
 * Battle camera modes; PlayShoulder shares 0 with Idle, so PlayCloseup, PlayWide and PlayCheer
 * take 1, 2 and 3, while Start and Defense are negative.
 */
using List = System.Collections.Generic.List<int>;

namespace battle
{
    public enum CameraMode
    {
        Start   = -3,
        Idle    = 0,
        PlayShoulder = 0,
        PlayCloseup,
        PlayWide,
        PlayCheer,
        Defense = -2
	}
}
