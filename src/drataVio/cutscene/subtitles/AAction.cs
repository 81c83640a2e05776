/*
 * Base for subtitle actions: Prepare records the cutscene whose running flag Run polls, then
 * starts Run with the subtitle display.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.subtitles
{
	public abstract class AAction : MonoBehaviour
	{
		protected ACutscene _parent;

		public RSG.IPromise Prepare(ACutscene parent, Subtitles subs)
		{
			_parent = parent;
			return Run(subs);
		}

		public abstract IPromise Run(Subtitles subs);
	}
}
