/*
 * Shows one localized line: after startTime it sets alignment and the text looked up by key, then
 * after duration further seconds clears it; once the cutscene stops, neither write happens.
 */
using drataVio.models;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.cutscene.subtitles
{
	public class Sub : AAction
	{
		public float startTime;
		public float duration;
		public string key;
		public string position = "bottom";

		public override IPromise Run(Subtitles subs)
		{
			return App.promiseTimer.WaitUntil(timeData =>
			{
				return !_parent.isRunning || (timeData.elapsedTime >= startTime);
			}).Then(() =>
			{
				if (_parent.isRunning)
				{
					subs.display.alignment = GetAlignment();
					subs.display.text = Models.i18n.Get(key);
					// Labels what the display last did; e.g. key intro at startTime 3 gives "intro
					// @3".
					subs.currentAction = key + " @" + startTime;
				}

				return App.promiseTimer.WaitUntil(timeData =>
				{
					if (_parent.isRunning && (timeData.elapsedTime >= duration))
					{
						subs.display.text = string.Empty;
						// The label carries absolute time: startTime 3 and duration 2 give "clear
						// @5".
						subs.currentAction = "clear @" + (startTime + duration);
					}

					return !_parent.isRunning || (timeData.elapsedTime >= duration);
				});
			});
		}

		private TextAnchor GetAlignment()
		{
			// Only "top" moves text up; anything else, null included, is bottom center.
			switch (position)
			{
				case "top":
					return TextAnchor.UpperCenter;
				default:
					return TextAnchor.LowerCenter;
			}
		}
	}
}
