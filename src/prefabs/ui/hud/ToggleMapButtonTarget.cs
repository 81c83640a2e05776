using UnityEngine;
using RSG;
using drataVio.scene;
using drataVio.core;
using UnityEngine.UI;
using drataVio.scene.ui;

namespace prefabs.ui.hud
{
	public enum ToggleMapButtonTarget
	{
		/// The target that will be activated eg. 'Go to School' would have MAP as target
		MAP,
		/// 'Go to Town' would have TOWN as target
		TOWN
	}
}
