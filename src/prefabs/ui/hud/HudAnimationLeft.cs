/*
 * Drives the left HUD panel's animator between closed, half open (reached by Slide) and open with
 * the main menu. OnDisable stores the tag of the current animator state. OnEnable fires the
 * trigger that leads back to that state, so the panel reappears as it was left. MakeHalfOpen lets
 * other code slide out whichever instance is found in the scene.
 */
using scene;
using scene.audio;
using UnityEngine;

namespace prefabs.ui.hud
{
	public sealed class HudAnimationLeft : MonoBehaviour
	{
		private static readonly int OpenHash = Animator.StringToHash("Open");
		private static readonly int HalfOpenHash = Animator.StringToHash("HalfOpen");
		private static readonly int ClosedHash = Animator.StringToHash("Closed");

		public Animator animator;

		private int _prevState = ClosedHash;


		private void OnEnable()
		{
			if (_prevState == OpenHash)
			{
				animator.SetTrigger("ShowMainMenu");
			}
			else if (_prevState == HalfOpenHash)
			{
				animator.SetTrigger("Slide");
			}
		}


		public static void MakeHalfOpen()
		{
			var foundAnimation = FindObjectOfType<HudAnimationLeft>();

			if (foundAnimation)
			{
				foundAnimation.animator.SetTrigger("Slide");
			}
		}


		private void OnDisable()
		{
			_prevState = animator.GetCurrentAnimatorStateInfo(0).tagHash;
		}


		public void OnClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("Slide");
		}


		public void OnMainMenuClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("ShowMainMenu");
		}


		public void OnMainMenuBackClick()
		{
			Sound.BUTTON.Play();
			animator.SetTrigger("HideMainMenu");
		}
	}
}
