/*
 * Starts a cutscene's audio: Play stops current music and returns one promise that resolves once
 * all listed actions have resolved.
 */
using System.Collections.Generic;
using drataVio.models.types;
using RSG;
using scene.audio;
using UnityEngine;

namespace drataVio.cutscene.audio
{
	public class Audio : MonoBehaviour
	{
		public AAction[] actions;

		private ACutscene _parent;

		private List<IPromise> PrepareActions(ACutscene parent)
		{
			var list = new List<IPromise>();

			// One listed object may carry several AAction components, and each of them is started.
			foreach (var goAction in actions)
			{
				foreach (var action in goAction.GetComponents<AAction>())
				{
					list.Add(action.Prepare(_parent, this));
				}
			}
			return list;
		}

		public IPromise Play(ACutscene parent)
		{
			// Must be assigned before PrepareActions, which passes this field rather than its
			// argument to each action.
			_parent = parent;

			SoundController.StopMusic();
			return Promise.All(PrepareActions(_parent));
		}
	}
}
