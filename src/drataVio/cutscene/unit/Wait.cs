/*
 * An action that resolves once more than seconds have passed or the parent cutscene stops running.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.unit
{
    public class Wait : AAction
    {
        public float seconds;

        public override IPromise Run(Unit unit)
		{
			return App.promiseTimer.WaitUntil((timeData) => !_parent.isRunning || timeData.elapsedTime > seconds);
        }
    }
}
