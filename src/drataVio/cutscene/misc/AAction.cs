/*
 * Base for miscellaneous actions: Prepare records the cutscene whose running flag Run polls, then
 * starts Run at once.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.misc
{
	public abstract class AAction : MonoBehaviour
	{
		protected ACutscene _parent;

		public IPromise Prepare(ACutscene parent)
		{
			_parent = parent;

			return Run();
		}

		public abstract IPromise Run();
	}
}
