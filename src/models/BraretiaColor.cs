/*
 * Shared palette of Unity colors built from 0-255 RGBA bytes through Color32, which converts to
 * Color by dividing each channel by 255. Each base hue comes in one opaque form and two
 * translucent forms. ALLOWED_COLORS collects the six opaque base colors.
 */
namespace models {
	using UnityEngine;

	public static class BraretiaColor {

		/// <summary>
		/// Alpha 0 makes this white fully transparent.
		/// </summary>
		public static readonly Color HIDDEN				= new Color32(255, 255, 255, 000);
		
		public static readonly Color TRUE_WHITE         = new Color32(255, 255, 255, 255);
        /// <summary>
        /// Suffixed variants keep the RGB of their base and set alpha to 50 or 100 of 255, roughly
        /// 20 and 39 percent.
        /// </summary>
        public static readonly Color TRUE_WHITE_A32     = new Color32(255, 255, 255, 50);
        public static readonly Color TRUE_WHITE_A64     = new Color32(255, 255, 255, 100);
		public static readonly Color TRUE_BLACK         = new Color32(0, 0, 0, 255);
		public static readonly Color TRUE_BLACK_A32     = new Color32(0, 0, 0, 50);
		public static readonly Color TRUE_BLACK_A64     = new Color32(0, 0, 0, 100);

        /// <summary>
        /// The normal button color is opaque white, with the same channels as TRUE_WHITE.
        /// </summary>
        public static readonly Color BUTTON_NORMAL_COLOR = new Color32(255, 255, 255, 255);
        public static readonly Color BUTTON_HIGHLIGHTED_COLOR = new Color32(135, 135, 135, 255);
        public static readonly Color BUTTON_PRESSED_COLOR = new Color32(47, 46, 44, 255);

		/// <summary>
		/// The base palette uses softened values, so WHITE and BLACK differ from TRUE_WHITE and
		/// TRUE_BLACK.
		/// </summary>
		public static readonly Color WHITE				= new Color32(235, 235, 235, 255);
		public static readonly Color BLACK				= new Color32(42, 41, 39, 255);
		public static readonly Color RED				= new Color32(182, 89, 89, 255);
		public static readonly Color GREEN				= new Color32(92, 178, 92, 255);
		public static readonly Color BLUE				= new Color32(75, 134, 195, 255);
		public static readonly Color GOLD				= new Color32(208, 158, 62, 255);
		
		public static readonly Color WHITE_A32			= new Color32(235, 235, 235, 050);
		public static readonly Color BLACK_A32			= new Color32(42, 41, 39, 050);
		public static readonly Color RED_A32			= new Color32(182, 89, 89, 050);
		public static readonly Color GREEN_A32			= new Color32(92, 178, 92, 050);
		public static readonly Color BLUE_A32			= new Color32(75, 134, 195, 050);
		public static readonly Color GOLD_A32			= new Color32(208, 158, 62, 050);
		
		public static readonly Color WHITE_A64			= new Color32(235, 235, 235, 100);
		public static readonly Color BLACK_A64			= new Color32(42, 41, 39, 100);
		public static readonly Color RED_A64			= new Color32(182, 89, 89, 100);
		public static readonly Color GREEN_A64			= new Color32(92, 178, 92, 100);
		public static readonly Color BLUE_A64			= new Color32(75, 134, 195, 100);
		public static readonly Color GOLD_A64			= new Color32(208, 158, 62, 100);
		
		/// <summary>
		/// Holds only the opaque base colors; the TRUE, button and translucent variants are not
		/// included.
		/// </summary>
		public static readonly Color[] ALLOWED_COLORS	= new Color[] {
			WHITE, 
			BLACK, 
			RED, 
			GREEN, 
			BLUE, 
			GOLD
		};
	}
}
