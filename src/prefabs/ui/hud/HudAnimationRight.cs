/*
 * Right HUD panel with only open and closed states. The state tag saved on disable decides whether
 * enabling fires Slide to reopen it, and clicks toggle it with the same trigger.
 */
using scene;
using scene.audio;
using UnityEngine;

namespace prefabs.ui.hud
{
	public sealed class HudAnimationRight : MonoBehaviour
	{
		private static readonly int OpenHash = Animator.StringToHash("Open");
		private static readonly int ClosedHash = Animator.StringToHash("Closed");

		public Animator animator;

		private int _prevState = ClosedHash;


		private void OnEnable()
		{
			if (_prevState == OpenHash)
			{
				animator.SetTrigger("Slide");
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
	}
}
