/*
 * Empty marker component; direct children carrying it are hidden while the intro runs.
 */
using UnityEngine;

public class DisableDuringIntro : MonoBehaviour {}
