/*
 * Bit flags for HUD views; NONE is 0 and views combine with OR, so MAIN | MAP gives 17.
 */
using System;
using UnityEngine;

namespace scene.ui {
	[FlagsAttribute]
	public enum HUDView {
		NONE           = 0,
		MAIN           = 1 << 0,
		PLAY           = 1 << 1,
		START          = 1 << 2,
		DEFENSE        = 1 << 3,
		MAP            = 1 << 4,
		EXIT_TOWN      = 1 << 5,
		INTRO          = 1 << 6,
	}	
}
