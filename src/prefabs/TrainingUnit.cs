/*
 * One unit tile on the training screen, showing the unit's title, icon, lock state and three skill
 * bonuses. OnEnable reads the unit config for its type; a locked unit gets the lock overlay, an
 * unlock hint naming the main building level and a dimmed tile. Refresh writes the bonuses from a
 * training entry and colours each one green where it differs from the town's saved value. Clicking
 * an unlocked tile with a parent passes the tile to the window for editing.
 */
using drataVio.attribute;
using drataVio.models;
using models;
using prefabs.ui;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	public class TrainingUnit : MonoBehaviour
	{
		public Training parent;

		// disable or enable all skill-up elements
		public CanvasGroup unit;

		public GameObject locked;
		public Text unlockHint;
		public Text title;
		public Image icon;
		public RawImage image;
		public Text powerBonus;
		public Text healthBonus;
		public Text medEvacBonus;

		/// <summary>
		/// Must be set, in the inspector or by SetUnitType, before OnEnable and Refresh look it up
		/// in the unit config, render units and town training.
		/// </summary>
		[IgnoreOnCheck] public string type;

		public void SetUnitType(string unitType)
		{
			type = unitType;
		}


		private void OnEnable()
		{
			var unitCon = Models.con.units[type];
			title.text = unitCon.GetTitle();
			icon.sprite = unitCon.typeIcon;
			var unlocked = unitCon.IsUnlocked();
			locked.SetActive(!unlocked);
			UiController.GetRenderUnits()[type].Enable(unlocked, false);

			if (!unlocked)
			{
				unlockHint.text = Models.i18n.Get("training.unlockHint",
					"building", Models.i18n.Get("building.main.name").Color(BraretiaColor.BLUE),
					"level", unitCon.mainLevel.ToString("N0").Color(BraretiaColor.GREEN)
				);
			}

			unit.alpha = unlocked ? 1 : 0.2f;
		}


		public void Refresh(Town.UnitTraining currentTraining)
		{
			SetBonuses(currentTraining);
			SetDirtyStates(currentTraining);
		}


		private void SetBonuses(Town.UnitTraining training)
		{
			powerBonus.text = training.power > 0 ? "+" + training.power.ToString("N0") + "%" : "--";
			healthBonus.text = training.health > 0 ? "+" + training.health.ToString("N0") + "%" : "--";
			medEvacBonus.text = training.medEvac > 0 ? "+" + training.medEvac.ToString("N0") + "%" : "--";
		}


		private void SetDirtyStates(Town.UnitTraining currentTraining)
		{
			var oldTraining = Models.town.training[type];

			powerBonus.color = oldTraining.power == currentTraining.power ? BraretiaColor.WHITE : BraretiaColor.GREEN;
			healthBonus.color = oldTraining.health == currentTraining.health ? BraretiaColor.WHITE : BraretiaColor.GREEN;
			medEvacBonus.color = oldTraining.medEvac == currentTraining.medEvac ? BraretiaColor.WHITE : BraretiaColor.GREEN;
		}


		public void SetRenderTexture(RenderTexture unitTex)
		{
			image.texture = unitTex;
		}
		
		public void OnClick()
		{
			if (parent == null || !Models.con.units[type].IsUnlocked())
			{
				return;
			}

			Sound.BUTTON.Play();
			parent.ActivateUnit(this);
		}
	}
}
