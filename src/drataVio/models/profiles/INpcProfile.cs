/*
 * NPC profile that adds a read-only faction, region number and shield sprite to IProfile.
 */
using System;
using UnityEngine;

namespace drataVio.models.profiles
{
	public interface INpcProfile : IProfile
	{
		String faction { get; }
		int region { get; }
		Sprite shieldSprite { get; }
	}
}
