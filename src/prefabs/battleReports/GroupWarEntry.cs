/*
 * Report row for group war battles, using AReportsEntry's rendering and details button unchanged.
 */
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types.Reports;
using scene;
using scene.transitions;
using UnityEngine;

namespace prefabs.battleReports
{
	public class GroupWarEntry : AReportsEntry<GetGroupWarBattles.Entry>
	{
	}
}
