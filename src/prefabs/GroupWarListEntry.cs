/*
 * Renders one war in a recycled scrolling list of the group's wars: opponent, time span, duration,
 * score and a colored result label. SetData clears any earlier timer before binding new data, so a
 * recycled row never keeps ticking for a previous war. For an active war it registers an up-timer
 * that rewrites the duration on each tick, and OnDisable deregisters that timer. Clicking the row
 * fetches the full war info and opens the overview page.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using drataVio;
using drataVio.models;
using drataVio.core.actions;
using drataVio.core;
using models;

namespace prefabs
{
	public class GroupWarListEntry : InfiniteScroller<GetGroupWars.GroupWarEntry>.Entry
	{
		public Logo opponentLogo;
		public Text opponentName;
		public Text time;
		public Text duration;
		public Text score;
        public Button result;
		public Text resultText;

        GetGroupWars.GroupWarEntry _data;
        /// <summary>
        /// Set only while the bound war is active; ClearTimer deregisters it and nulls it, so
        /// calling ClearTimer again does nothing.
        /// </summary>
        TimerController.UpTimer _timer;

        void ClearTimer()
        {
            if (_timer != null)
            {
                TimerController.DeregisterTimer(_timer);
                _timer = null;
            }
        }

        void OnTick(double elapsedSeconds)
        {
            duration.text = Utilities.FormatTime(elapsedSeconds);
        }

        void OnDisable()
        {
            ClearTimer();
        }

        public override void SetData(GetGroupWars.GroupWarEntry data)
        {
            ClearTimer();

		    _data = data;
		    opponentLogo.SetData(_data.opponent, true);
		    opponentName.text = _data.opponent.name;

		    DateTime start = _data.dtStart.ToLocalTime();
            if (_data.IsActive())
            {
                // Writes the duration once right away so the label is correct before the first
                // tick; e.g. a war that started 90 seconds before server time shows 90 seconds,
                // formatted.
                OnTick((App.ServerNow - _data.dtStart).TotalSeconds);
                _timer = TimerController.RegisterUpTimer(_data.dtStart, OnTick);
                time.text = Utilities.GetNaturalTime(start, false) + " - ???";
            }
            else
		    {
                // dtEnd is read with .Value, so an ended war needs an end time here; the span is
                // taken from the unconverted times.
                TimeSpan timeSpan = _data.dtEnd.Value - _data.dtStart;
                duration.text = Utilities.FormatTime(timeSpan);

                DateTime end = _data.dtEnd.Value.ToLocalTime();
                // On the same local calendar day only the end's short clock time ("t") is
                // appended; otherwise the end also gets a natural date.
                if (start.Date == end.Date)
                {
                    time.text = Utilities.GetNaturalTime(start, false) + " - " + end.ToString("t");
                }
                else
                {
                    time.text = Utilities.GetNaturalTime(start, false) + " - " + Utilities.GetNaturalTime(end, false);
                }
            }

		    score.text = _data.points.ToString("N0") + " : " + _data.opponentPoints.ToString("N0");

		    SetResult();
		}
		
		/// <summary>
		/// Checked in a fixed order (active, trivial, victory, else defeat), so a trivial war is
		/// never labelled a victory or a defeat; the label background and the score share one
		/// color.
		/// </summary>
		private void SetResult()
		{
			if (_data.IsActive())
			{
                resultText.text = Models.i18n.Get("active");
				result.image.color = BraretiaColor.GREEN;
                score.color = BraretiaColor.GREEN;
			}
			else if (_data.IsTrivial())
			{
                resultText.text = Models.i18n.Get("trivial");
                result.image.color = BraretiaColor.BLACK_A64;
                score.color = BraretiaColor.BLACK_A64;
            }
			else if (_data.IsVictory())
			{
                resultText.text = Models.i18n.Get("victory");
                result.image.color = BraretiaColor.BLUE;
                score.color = BraretiaColor.BLUE;
            }
			else
			{
                resultText.text = Models.i18n.Get("defeat");
                result.image.color = BraretiaColor.RED;
                score.color = BraretiaColor.RED;
            }
		}
		
		public void OnClick()
		{
			// The overview page opens only in the success callback, after the war info for this ID
			// has arrived.
			new GetGroupWarInfo(_data.warID).Run(result =>
			{
				Fullscreen.Show<prefabs.group.GroupWarOverviewPageController>(p => p.Init(result.warInfo, false));
			});
		}
	}
}
