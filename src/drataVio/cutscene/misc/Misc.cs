/*
 * Starts every AAction component on each listed element together with the cutscene, and
 * StartEffects resolves once all of them have resolved.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;

namespace drataVio.cutscene.misc
{
	public class Misc : MonoBehaviour
	{
		public AAction[] elements;

		private ACutscene _parent;

		public IPromise StartEffects(ACutscene parent)
		{
			_parent = parent;
			return Promise.All(PrepareAll());
		}

		private List<RSG.IPromise> PrepareAll()
		{
			var list = new List<IPromise>();

			foreach (var elem in elements)
			{
				foreach (var action in elem.GetComponents<AAction>())
				{
					list.Add(action.Prepare(_parent));
				}
			}

			return list;
		}
	}
}
