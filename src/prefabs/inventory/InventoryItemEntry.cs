/*
 * Renders one inventory item row and lets the player use it. SetData fills the icon, charges, name
 * and description, then asks IsButtonActive whether using the item makes sense right now. If it
 * does, the use button appears, and construction-time and avatar-item-choice items also get a
 * selection list for picking a target; otherwise a reason from GetNotUsableText appears.
 * OnConsumeClick reads whichever selection list is visible, runs a ConsumeInventoryItem action and
 * shows a dialog or an animated overlay depending on its result. Availability is read from
 * Models.town and Models.user at the moment SetData runs.
 */
using System;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using Outpost = drataVio.models.Constants.Outpost;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
	public class InventoryItemEntry : MonoBehaviour
	{
		public Image icon;
		public Text charges;
		public Text caption;
		public Text description;		
		public Button useButton;
		public Text useButtonText;
		public Text notUsableText;

		public SelectionBuilding selectionBuilding;
		public SelectionAvatarItem selectionAvatarItem;
		
		/// <summary>
		/// Item shown by this row. SetData sets it and every other method reads it, so SetData must
		/// run before any click.
		/// </summary>
		private Inventory.Item _item;
		
		public void SetData(Inventory.Item item)
		{
			_item = item;
			
			icon.sprite = _item.GetSprite();
			charges.text = _item.GetCharges();
			caption.text = GetText();
			description.text = _item.GetDescription();
			
			// Both selection lists start hidden because the row may be refilled for another item.
			// Only the branches below switch one back on, and Consume relies on exactly that
			// visible state.
			selectionBuilding.SetActive(false);
			selectionAvatarItem.SetActive(false);
			
			if (IsButtonActive())
			{
				useButtonText.text = GetButtonText();
				useButton.SetActive(true);
				notUsableText.SetActive(false);
					
				switch (_item.clazz)
				{
					case Inventory.Clazz.constructionTime:
						// The list is switched on before it is filled. This branch is only reached
						// when GetConstructionTimeOptions has at least one entry, which the
						// selection needs to pick its default.
						selectionBuilding.SetActive(true);
						selectionBuilding.SetData(Inventory.GetConstructionTimeOptions());
						break;
					
					case Inventory.Clazz.avatarItemChoice:
						selectionAvatarItem.SetActive(true);
						selectionAvatarItem.SetData(Inventory.GetAvatarItemChoiceOptions(_item.type));
						break;
				}
			}
			else
			{
				notUsableText.text = GetNotUsableText();
				notUsableText.SetActive(true);
				useButton.SetActive(false);
			}
		}

		private string GetText()
		{
			// A duration item the user already owns gets its remaining time appended, computed as
			// its expiry minus server time. An item not yet owned shows just its name.
			if (_item.clazz == Inventory.Clazz.durationItem && Models.user.durationItems.ContainsKey(_item.type))
			{
				var durationItem = Models.user.durationItems[_item.type];
				var durationText = " (" + Utilities.FormatTime(durationItem.Subtract(App.ServerNow)) + ")";

				return _item.GetName() + durationText;
			}

			return _item.GetName();
		}

		private string GetNotUsableText()
		{
			switch (_item.clazz)
			{
			case Inventory.Clazz.constructionTime:
				return Models.i18n.Get("inventory_noConstruction");
			case Inventory.Clazz.production:				
				// For "all", this picks the first ware type whose stock plus maximum production
				// exceeds its storage. That is the negation of IsButtonActive's test, so when this
				// text is needed at least one such type exists. Money maps to the money depot, and
				// any other ware maps to its building via WARETYPE_TO_SHOP.
				var waretype = _item.type == "all" ? WareTypes.ALL.First(v => Models.town.wares[v] + Models.town.maxProduction[v] > Models.town.maxWares[v]) : _item.type;
				var building = waretype == "money" ? "moneyDepot" : Outpost.WARETYPE_TO_SHOP[waretype];
				return Models.i18n.Get("inventory_fullStorage", "depot", Models.i18n.Get("building." + building + ".name"));
			case Inventory.Clazz.resource:
				return Models.i18n.Get("inventory_fullStorage", "depot", Models.i18n.Get("building.moneyDepot.name"));
			case Inventory.Clazz.units:
				return Models.i18n.Get("inventory_fullUnits");
			case Inventory.Clazz.avatarItemChoice:
				return Models.i18n.Get("inventory_allAvatarItemsOwned");
			
			// Duration items never reach here, because IsButtonActive always allows them.
			default:
				throw new InvalidOperationException("unsupported clazz = " + _item.clazz);
			}
		}

		private string GetButtonText()
		{
			return Models.i18n.Get("use");
		}

		private bool IsButtonActive()
		{
			var town = Models.town;
			
			switch (_item.clazz)
			{				
				case Inventory.Clazz.production:
					// Production is usable only when the whole production fits in storage. For
					// example, 80 in stock plus 30 production against a maximum of 100 gives 110,
					// so the button is hidden. For "all", every ware type must pass.
					if (_item.type == "all")
					{
						return WareTypes.ALL.All(v => (town.wares[v] + town.maxProduction[v]) <= town.maxWares[v]);
					}
					else
					{
						return (town.wares[_item.type] + town.maxProduction[_item.type]) <= town.maxWares[_item.type];
					}
				
				case Inventory.Clazz.resource:
					// Coins are never limited. Other resources need at least one free unit of
					// storage.
					if (_item.type == "coin")
					{
						return true;
					}
					
					return town.maxWares[_item.type] - town.wares[_item.type] > 0;
				
				case Inventory.Clazz.units:
					return UnitClass.BATTLE.GetRecruitableUnitCount() > 0 || UnitClass.BATTLE.GetNextUnitCount() > 0;
				
				case Inventory.Clazz.durationItem:
					return true;
					
				case Inventory.Clazz.constructionTime:
					return Inventory.GetConstructionTimeOptions().Any();
				
				case Inventory.Clazz.avatarItemChoice:
					return Inventory.GetAvatarItemChoiceOptions(_item.type).Any();
				
				default:
					throw new InvalidOperationException("IsButtonActive - clazz = " + _item.clazz);
			}
		}

		public void OnConsumeClick()
		{
			Sound.BUTTON.Play();

			Consume();
		}

		private void Consume()
		{
			// Stays empty unless a selection list is visible. The construction list supplies the
			// entry's nextID and the avatar list supplies the item's id.
			var selectedCase = string.Empty;
			if (selectionBuilding.isActiveAndEnabled)
			{
				selectedCase = selectionBuilding.GetSelectedItem().nextID.ToString();
			}
			else if (selectionAvatarItem.isActiveAndEnabled)
			{
				selectedCase = selectionAvatarItem.GetSelectedItem().id.ToString();
			}

			new ConsumeInventoryItem(new ActionButton(useButton), _item, selectedCase).Run(itemConsumedResult => {				
				// A result with no charges used up counts as not consumed and gets a dialog
				// instead of the overlay.
				if (itemConsumedResult.deltaCharges <= 0)
				{
					Dialog.Ok(Models.i18n.Get("inventory_notConsumable_title"), Models.i18n.Get("inventory_notConsumable_title"));
					return;
				}

				prefabs.ui.overlay.animated.AnimatedOverlay.Show(itemConsumedResult);
			});
		}
	}
}
