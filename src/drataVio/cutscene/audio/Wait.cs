using RSG;

namespace drataVio.cutscene.audio
{
	public class Wait : AAction
	{
		public float seconds;

		public override IPromise Run()
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				// Resolves once more than seconds have passed, or as soon as the cutscene stops.
				return !_parent.isRunning || (timeData.elapsedTime > seconds);
			});
		}
	}
}
