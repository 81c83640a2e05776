using System;

namespace drataVio.models.profiles
{
	/// <summary>
	/// Each new profile interface needs a matching Visit overload in IProfileView.
	/// </summary>
	public interface IProfile
	{
		// Profile name
		String name { get; set; }

		// Profile picture - construct from image.jpg or use image.String to 
		// fetch image from png
		String image { get; set; }

		// Interfaces implementing IProfile
		// should accept a visitor of IProfileView
		void Accept(IProfileView view);
	}
}
