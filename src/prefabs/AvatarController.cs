/*
 * Keeps a logo widget showing the current user: while the component is enabled, every user change
 * pushes the user model into the logo.
 */
using drataVio.models;
using UnityEngine;

namespace prefabs
{
	public class AvatarController : MonoBehaviour
	{
		public Logo logo;

		private void OnEnable()
		{
			User.Changed += OnUserChanged;
		}

		private void OnDisable()
		{
			User.Changed -= OnUserChanged;
		}

		private void OnUserChanged()
		{
			logo.SetData(Models.user, true);
		}
	}
}
