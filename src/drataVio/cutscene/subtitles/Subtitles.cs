/*
 * Runs the subtitle track: Begin shows the display and starts all actions at once, resolving when
 * every one has resolved, and End hides the display again.
 */
using System.Collections.Generic;
using drataVio.core;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.cutscene.subtitles
{
	public class Subtitles : MonoBehaviour
	{
		public Text display;
		public string currentAction;
		public Transform actions;

		private List<RSG.IPromise> PrepareActions(ACutscene parent)
		{
			var list = new List<IPromise>();

			// Only components on the actions object itself are used, not those on its children.
			foreach (var action in actions.GetComponents<AAction>())
			{
				list.Add(action.Prepare(parent, this));
			}

			return list;
		}

		public IPromise Begin(ACutscene parent)
		{
			display.SetActive(true);
			return Promise.All(PrepareActions(parent));
		}

		public void End()
		{
			display.SetActive(false);
		}
	}
}
