/*
 * One clickable avatar-item icon inside SelectionAvatarItem. It stores its model, loads the icon
 * by the item's id, forwards clicks to its controller and shows a blue border while selected.
 */
using drataVio.models;
using AvatarItem = drataVio.models.Constants.AvatarItem;
using models;
using scene;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
	
	public class SelectionAvatarItemEntry : MonoBehaviour
	{		
		public Image icon;
		public Image border;
		
		private SelectionAvatarItem _controller;
		
		public AvatarItem model{ get; private set; }
		
		public void SetData(SelectionAvatarItem controller, AvatarItem avatarItem)
		{
			_controller = controller;
			
			model = avatarItem;
			icon.sprite = ResourceHolder.avatarIconsNamed[model.id];
		}
		
		public void OnClick()
		{
			_controller.ItemClicked(this);
		}

		public void SetSelected(bool selected)
		{
			border.color = selected ? BraretiaColor.BLUE : BraretiaColor.BLACK;
		}
	}
}
