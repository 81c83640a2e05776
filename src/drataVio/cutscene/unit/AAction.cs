/*
 * Base for unit actions: Prepare records the cutscene whose running flag Run polls, then starts
 * Run on the unit.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
	public abstract class AAction : MonoBehaviour
	{
		protected ACutscene _parent;

		public RSG.IPromise Prepare(ACutscene parent, Unit unit)
		{
			_parent = parent;
			return Run(unit);
		}

		public abstract IPromise Run(Unit unit);
	}
}
