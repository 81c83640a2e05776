/*
 * Shared volume model for the audio rows, driven by RangeSetting through the RangeSetting.Model
 * interface. The volume runs from 0 to 10 in steps of 1. A negative value means muted at that
 * magnitude, so Toggle switches between 6 and -6 and keeps the level. Subclasses pick _setting and
 * the starting volume in Init and push the level to a sound channel in SetVolume. Every change
 * raises Changed so the row can redraw.
 */
using System;
using drataVio.core;
using drataVio.models.types;
using UnityEngine.UI;
using scene.audio;
using UnityEngine;

namespace prefabs.settings
{
	public abstract class AAudioSetting : MonoBehaviour, RangeSetting.Model
	{
		protected const int VOLUME_OFF = 0;
		private const int MIN = 0, MAX = 10, STEP = 1;

		protected Settings _setting;
		/// <summary>
		/// -99 marks the value as not yet initialised. The first assignment, from Init, raises
		/// Changed but neither saves nor applies the volume.
		/// </summary>
		private int _value = -99;

		public event System.Action Changed;
		
		public int value
		{
			get { return _value; }
			set {
				int oldValue = _value;
				_value = value;
				
				// The setting counts as enabled only for a positive level; a muted or zero level
				// disables it.
				_setting.SetValue(_value > 0);
				
				if (_value != oldValue)
				{
					if (oldValue != -99)
					{
						_setting.SaveLocally(_value);
						SetVolume();
					}

					if (Changed != null)
					{
						Changed();
					}
				}
			}
		}

		public void StepUp()
		{
			// When muted, either step button unmutes back to the stored level instead of stepping.
			if (value < 0)
			{
				Toggle();
				return;
			}
			
			if (CanStepUp())
			{
				value++;
			}
		}
		
		public void StepDown()
		{
			if (value < 0)
			{
				Toggle();
				return;
			}
			
			if (CanStepDown())
			{
				value--;
			}
		}

		public bool CanStepUp()
		{
			// At 10, stepping up stops. A muted negative value passes this test, while stepping
			// down refuses it because it is below 1.
			return value <= MAX - STEP;
		}

		public bool CanStepDown()
		{
			return value >= MIN + STEP;
		}

		public void Toggle()
		{
			// At 0 this leaves the value unchanged, so no event is raised.
			value = -value;
		}

		public override string ToString()
		{
			return (value < 0 ? -value : value).ToString("N0");
		}
				
		public abstract void Init();
	
		protected abstract void SetVolume();
	}
}
