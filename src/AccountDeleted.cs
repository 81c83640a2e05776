/*
 * A fullscreen window type with no behaviour beyond what FullscreenWindow provides.
 */
using prefabs;
using scene;
using scene.audio;
using UnityEngine;

public class AccountDeleted : FullscreenWindow
{
}
