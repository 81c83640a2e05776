/*
 * Report row for ordinary battles, with all behaviour inherited from AReportsEntry.
 */
using drataVio.core.actions;
using drataVio.models;
using scene;
using scene.transitions;
using UnityEngine;

namespace prefabs.battleReports
{
	public class ReportsEntry : AReportsEntry<GetBattles.Entry>
	{
	}
}
