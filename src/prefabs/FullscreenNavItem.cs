using drataVio.core;
using UnityEngine;

namespace prefabs
{
	/// <summary>
	/// Items to be used in <see cref="FullscreenSubpageNavigation"/>, each of which has an
	/// enabled and a disabled state.
	/// </summary>
	public class FullscreenNavItem : MonoBehaviour
	{
		public GameObject enabledState;
		public CanvasGroup disabledState;

		public void Hover()
		{
			// Hovering brings the disabled state to full opacity. Unhover dims it back to half.
			disabledState.alpha = 1;
		}

		public void Unhover()
		{
			disabledState.alpha = 0.5f;
		}

		public void SetState(bool enable)
		{
			disabledState.SetActive(!enable);
			enabledState.SetActive(enable);

			// An item switched off while hovered would otherwise keep full opacity.
			if (!enable)
			{
				Unhover();
			}
		}
	}

	public class FullscreenNavItemForSubpage : FullscreenNavItem
	{
		public AFullscreenSubpage targetSubpage;
	}
}
