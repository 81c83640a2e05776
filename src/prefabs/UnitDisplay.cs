/*
 * Large view of the selected unit, reusing a TrainingUnit for its bonuses and giving it that unit
 * type's render texture. Textures are indexed by asset name on first use, so each texture must be
 * named after its unit type, and a repeated name makes Add throw.
 */
using System.Collections.Generic;
using drataVio.models;
using scene.ui;
using UnityEngine;

namespace prefabs
{
	public class UnitDisplay : MonoBehaviour
	{
		public TrainingUnit unit;

		public RenderTexture[] unitRenderTextures;

		private bool _initialized;
		// holds rendered texture for all unit types
		private Dictionary<string, RenderTexture> _unitRenders;

		private void Init()
		{
			if (_initialized)
			{
				return;
			}

			_unitRenders = new Dictionary<string, RenderTexture>();
			foreach (var unitRender in unitRenderTextures)
			{
				_unitRenders.Add(unitRender.name, unitRender);
			}

			_initialized = true;
		}


		public void Enable(string unitType, Town.UnitTraining currentTraining)
		{
			Init();
			unit.SetUnitType(unitType);
			unit.SetRenderTexture(_unitRenders[unitType]);
			gameObject.SetActive(true);
			unit.Refresh(currentTraining);
		}


		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
