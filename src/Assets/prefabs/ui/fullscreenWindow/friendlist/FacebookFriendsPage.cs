/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Assets.prefabs.ui.fullscreenWindow.friendlist {
    class FacebookFriendsPage : MonoBehaviour {
    }
}
