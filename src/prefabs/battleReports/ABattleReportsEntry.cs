/*
 * Base row for the battle reports scroller. SetData stores the entry, lets its opponent profile
 * fill the shared opponent view, then calls the subclass's RenderView.
 */
using drataVio.core.actions;
using UnityEngine;
using GetBattles = drataVio.core.actions.GetBattles;

namespace prefabs.battleReports
{
	public abstract class ABattleReportsEntry<T> : InfiniteScroller<T>.Entry where T : GetBattles.AEntry
	{
		public BattleReportsOpponentView opponent;
		public BattleReportsLoot loot;

		protected T _entry;

		public int battleID => _entry.battleID;

		public override void SetData(T data)
		{
			_entry = data;
			_entry.opponent.Accept(opponent);

			RenderView();
		}

		protected abstract void RenderView();
	}
}
