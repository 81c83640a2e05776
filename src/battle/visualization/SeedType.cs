/*
 * Seed kinds for battle visualization, each pinned to a fixed integer value.
 */
using UnityEngine;

namespace battle.visualization
{
	public enum SeedType
    {
        Default     = 0,
        Fallback    = 1,		
		Own         = 123456789,
		Opponent    = 234567891
	}
}
