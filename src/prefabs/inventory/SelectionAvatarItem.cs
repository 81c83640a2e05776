/*
 * Shows the avatar items a choice item can grant and tracks which one is picked. SetData rebuilds
 * the entries through the pool, and each entry calls ItemClicked when tapped. UpdateSelected then
 * redraws every border from _selectedItem, and InventoryItemEntry reads the pick through
 * GetSelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using AvatarItem = drataVio.models.Constants.AvatarItem;
using drataVio.models.types;
using scene;
using UnityEngine;

namespace prefabs.inventory
{
	public class SelectionAvatarItem : MonoBehaviour
	{
		public GameObject itemContainer;
		public SelectionAvatarItemEntry itemPrefab;
		
		private AvatarItem _selectedItem;
		private GOPool<SelectionAvatarItemEntry> _itemPool;

		void Awake()
		{
			// SetData uses this pool, so Awake must have run before the first SetData.
			_itemPool = GOPool.Create<SelectionAvatarItemEntry>(itemPrefab);
		}

		public void SetData(IEnumerable<AvatarItem> avatarItems)
		{
			_itemPool.Mark();

			var hasSelectedItem = false;
			foreach(var currentAvatarItem in avatarItems)
			{
				_itemPool.AddTo(itemContainer).SetData(this, currentAvatarItem);
				
				hasSelectedItem |= currentAvatarItem.Equals(_selectedItem);
			}

			_itemPool.Trim();
			
			// Keeps the player's earlier pick when it is still offered; otherwise the first entry
			// is chosen. That needs at least one item, and the caller only fills the list after
			// checking Any().
			if (!hasSelectedItem)
			{
				_selectedItem = _itemPool.First().model;
			}
			
			UpdateSelected();
		}

		private void UpdateSelected()
		{
			foreach (var item in _itemPool)
			{
				item.SetSelected(item.model.Equals(_selectedItem));
			}
		}

		public void ItemClicked(SelectionAvatarItemEntry clickedEntry)
		{
			// Clicking the current choice again changes nothing, so the redraw is skipped.
			if (clickedEntry.model.Equals(_selectedItem))
			{
				return;
			}

			_selectedItem = clickedEntry.model;
			
			UpdateSelected();
		}

		public AvatarItem GetSelectedItem()
		{
			return _selectedItem;
		}
	}
}
