using drataVio.models;
using drataVio.models.types;
using prefabs.profile;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
	// A user's avatar, drawn from the avatar string, in its frame
	public class AvatarLogo : AbstractAvatarImage
	{
		public Image frame;
		public Sprite defaultFrame;

		public void SetData(string image)
		{
			var values = parseAvatarString(image);
			var faceItem = Models.con.avatarItems[values[(int)Slot.face]];

			SetAllPositions(faceItem.sex == Constants.AvatarItem.MALE ? AvatarItemPositions.logoMale : AvatarItemPositions.logoFemale);
			SetAllImages(values);

			// frames above 100 are earned ones, up to 115
			var frameImage = values[(int)Slot.frame];
			// Values above 115 reuse the 115 frame, so the lookup never goes past it. For example,
			// 120 shows frame 115, 101 shows frame 101, and 100 shows the default.
			frame.sprite = frameImage <= 100 ? defaultFrame : scene.ResourceHolder.avatarFrameNamed[frameImage <= 115 ? frameImage : 115];
		}
	}
}
