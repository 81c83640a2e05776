/*
 * Base for audio actions: Prepare records the cutscene whose running flag Run polls, then starts
 * Run at once.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.audio
{
	public abstract class AAction : MonoBehaviour
	{
		protected ACutscene _parent;

		public RSG.IPromise Prepare(ACutscene parent, Audio audio)
		{
			_parent = parent;
			return Run();
		}

		public abstract IPromise Run();
	}
}
