using System;
using drataVio.core;
using drataVio.models.types;

namespace drataVio.models.profiles
{
 	// Group profile fragment; mostly used in rankings
	public interface IGroupProfile : IProfile
	{
		int groupID { get; set; }
		String tag { get; set; }
		String bossName { get; set; }
		/// <summary>
		/// Only ranking-level fields; member details live in IGroupProfileable.members.
		/// </summary>
		int numMembers { get; set; }
	}
}
