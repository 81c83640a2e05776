/*
 * Tab-like nav item that a NavItemGroup drives. Awake in the group calls Register, and clicks are
 * then forwarded to the group, which decides whether the item becomes pressed. Hovering brightens
 * only the disabled visual. SetPressed swaps the two visuals, and IsPressed reads the enabled one.
 */
using drataVio.core;
using scene.audio;
using UnityEngine;
using UnityEngine.EventSystems;

namespace prefabs
{
public class NavItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	public GameObject enabledState;
	public CanvasGroup disabledState;
	const float DISABLED_ALPHA = 0.5f;

	/// <summary>
	/// Meant to be used by listeners, will normally default to an AFullscreenSubpage
	/// </summary>
	[Tooltip("Meant to be used by listeners, will normally default to an AFullscreenSubpage")]
	public GameObject payload;

	NavItemGroup _navItemGroup;

	public void Register(NavItemGroup navItemGroup)
	{
		_navItemGroup = navItemGroup;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		_navItemGroup.OnNavItemClick(this);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		disabledState.alpha = 1;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		disabledState.alpha = DISABLED_ALPHA;
	}

	public bool IsPressed()
	{
		return enabledState.activeSelf;
	}

	/// <summary>
	/// Looks the component up on the payload object, so T must be attached to that same GameObject.
	/// </summary>
	public T GetPayloadAs<T>() where T: Component
	{
		return payload.GetComponent<T>();
	}

	public void SetPressed(bool pressed)
	{
		enabledState.SetActive(pressed);
		disabledState.SetActive(!pressed);

		if (!pressed)
		{
			// Resets the hover brightening so that an item unpressed while under the pointer does
			// not stay at full alpha.
			disabledState.alpha = DISABLED_ALPHA;
		}
	}
}
}
