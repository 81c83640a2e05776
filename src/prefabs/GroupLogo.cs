using drataVio.models;

namespace prefabs
{
	// The shield of the user's own group
	public class GroupLogo : SimpleLogo
	{
		public void SetData(Group group, bool clickable)
		{
			SetData(group);
			// A non-clickable logo loses all click listeners. The null check covers logos without
			// a button.
			if (profilButton && !clickable)
			{
				profilButton.onClick.RemoveAllListeners();
				profilButton.interactable = false;
			}
		}
	}
}
