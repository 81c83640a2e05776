/*
 * Shows the construction entries a construction-time item can apply to and tracks which one is
 * picked. SetData rebuilds the entries through the pool, each entry reports clicks to ItemClicked,
 * and UpdateSelected redraws every border from _selectedItem. InventoryItemEntry reads the pick
 * through GetSelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
	public class SelectionBuilding : MonoBehaviour
	{
		public GameObject itemContainer;
		public SelectionBuildingEntry itemPrefab;
		
		private Town.NextEntry _selectedItem;
		private GOPool<SelectionBuildingEntry> _itemPool;

		void Awake()
		{
			// SetData uses this pool, so Awake must have run before the first SetData.
			_itemPool = GOPool.Create<SelectionBuildingEntry>(itemPrefab);
		}

		public void SetData(IEnumerable<Town.NextEntry> nextEntries)
		{
			_itemPool.Mark();

			var hasSelectedItem = false;
			foreach(var currentNextEntry in nextEntries)
			{
				_itemPool.AddTo(itemContainer).SetData(this, currentNextEntry);
				
				hasSelectedItem |= currentNextEntry.Equals(_selectedItem);
			}
			
			_itemPool.Trim();
			
			if (!hasSelectedItem)
			{
				// The earlier pick survives a refill when it is still listed; otherwise the first
				// entry wins. This needs a non-empty list, which the caller ensures with Any().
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

		public void ItemClicked(SelectionBuildingEntry clickedEntry)
		{
			if (clickedEntry.model.Equals(_selectedItem))
			{
				return;
			}

			_selectedItem = clickedEntry.model;
			
			UpdateSelected();
		}

		public Town.NextEntry GetSelectedItem()
		{
			return _selectedItem;
		}
	}
}
