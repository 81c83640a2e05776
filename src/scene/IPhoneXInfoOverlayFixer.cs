/*
 * Component that only holds an info transform and its animator.
 */
namespace scene {
	using UnityEngine;
 
	public class IPhoneXInfoOverlayFixer : MonoBehaviour {
		public RectTransform infoTransform;
		public Animator infoAnimator;
	}
}
