/*
 * Writes a loot amount and rank points into six resource displays. Money uses SetValue's default
 * second argument, and every other display passes false.
 */
using UnityEngine;

namespace prefabs.battleReports
{
	public class BattleReportsLoot : MonoBehaviour
	{
		public ResourceEntity money;
		public ResourceEntity silver;
		public ResourceEntity cloth;
		public ResourceEntity amber;
		public ResourceEntity iron;
		public ResourceEntity rankPoints;

		public void Init(drataVio.models.types.Ware ware, int rankPoints)
		{
			money.SetValue(ware.money);
			silver.SetValue(ware.silver, false);
			cloth.SetValue(ware.cloth, false);
			amber.SetValue(ware.amber, false);
			iron.SetValue(ware.iron, false);
			this.rankPoints.SetValue(rankPoints, false);
		}
	}
}
