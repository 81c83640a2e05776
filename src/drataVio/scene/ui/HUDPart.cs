/*
 * Bit flags picking HUD parts; NONE is 0 and parts combine with OR, so RESOURCES | SIDEBAR gives
 * 5.
 */
using System;
using NonSerializedAttribute = System.NonSerializedAttribute;

namespace drataVio.scene.ui 
{
	[FlagsAttribute]
    public enum HUDPart
    {
    	NONE       = 0,
	    RESOURCES  = 1 << 0,
	    WARES      = 1 << 1,
	    SIDEBAR    = 1 << 2,
	    NEXT_LIST  = 1 << 3,
	    STEADY     = 1 << 4,
	    GW_COUNTDOWN = 1 << 6,
	    GW_STANDINGS = 1 << 7
    }
}
