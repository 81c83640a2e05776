/*
 * Settings row backed by a ListBox, whose icon follows the sprite of the selected value.
 */
using drataVio.core.actions;
using UnityEngine;

namespace prefabs.settings
{
	public class ListSetting : ASetting
	{
		[Header("List")]
		public ListBox listbox;

		public void Init(int selectedIndex, ValueChangedMethod onChange)
		{
			SetValue(selectedIndex);
                        
			// Assigning rather than adding drops handlers from an earlier Init. The row's own
			// redraw is attached first so it runs before the caller's onChange.
			listbox.onValueChanged = OnValueChange;
			listbox.onValueChanged += onChange;
		}
		
		private void OnValueChange(ListBox listbox)
		{
			UpdateVisuals ();
		}

		public void SetValue(int value)
		{
			listbox.SetValue(value);
			UpdateVisuals ();
		}
		
		public override void UpdateVisuals()
		{
			// The icon keeps its previous sprite when the value has none.
			if(listbox.valueSprite)
				icon.sprite = listbox.valueSprite;
		}
	}
}
