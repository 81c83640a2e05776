/*
 * Read-only shop view of a duration item constant. Type, icon, price and duration come straight
 * from it, and name and description are translated from keys built from the type. isActive checks
 * the current user's durationItems on every read.
 */
using drataVio.models;
using DurationItem = drataVio.models.Constants.DurationItem;
using UnityEngine;

namespace prefabs.shop
{
	public class DurationItemModel
	{
		private readonly DurationItem _itemData;

		public DurationItemModel(DurationItem conItem)
		{
			_itemData = conItem;
		}

		public string type
		{
			get { return _itemData.type; }
		}

		public Sprite icon
		{
			get { return _itemData.icon; }
		}

		public string name
		{
			get { return Models.i18n.Get("shop_items_duration_title_" + _itemData.type); }
		}

		public string description
		{
			get { return Models.i18n.Get("shop_items_duration_description_" + _itemData.type); }
		}

		public int price
		{
			get { return _itemData.coin; }
		}

		public int duration
		{
			get { return _itemData.duration; }
		}
		
		public bool isActive
		{
			get { return Models.user.durationItems.ContainsKey(_itemData.type); }
		}
	}
}
