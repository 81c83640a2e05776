/*
 * Extends the group profile fragment with rank points, a member map keyed by integer, profile text
 * and motd, applying and searching flags, achievements, and group war totals and wins.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.models.profiles;
using drataVio.models.types;

namespace drataVio.models.profiles
{
 	// Full group profile object
	public interface IGroupProfileable : IGroupProfile
	{
		int rankPoints { get; set; }
		Dictionary<Int32, Group.Member> members { get; set; }
		String profileText { get; set; }
		String motd { get; set; }
		bool applying { get; set; }
		bool searching { get; set; }
		Achievement[] achievements	{ get; set; }
		int groupWarsTotal { get; set; }
		int groupWarsWon { get; set; }
	}
}
