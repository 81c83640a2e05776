using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public delegate void ValueChangedMethod(ListBox listbox);

	// Picks one of a list of values, each shown by its sprite; a click steps to the next one
	public class ListBox : MonoBehaviour
	{
		public Sprite[] valueSprites;
		public ValueChangedMethod onValueChanged;

		private int _value;

		public int value
		{
			get { return _value; }
		}

		public Sprite valueSprite
		{
			// An index outside the sprite array yields null instead of throwing.
			get { return _value >= 0 && _value < valueSprites.Length ? valueSprites[_value] : null; }
		}

		public void SetValue(int value)
		{
			// This does not check the range and does not fire onValueChanged.
			_value = value;
		}

		public void OnClick()
		{
			if (valueSprites.Length == 0)
				return;
			Sound.BUTTON.Play();
			// Wraps around to the first value; with 3 sprites, 2 steps to 0.
			_value = (_value + 1) % valueSprites.Length;
			if (onValueChanged != null)
				onValueChanged(this);
		}
	}
}
