/*
 * Chat channels; none is 0 and so the default value of the enum.
 */
using UnityEngine;
using drataVio.core;

namespace drataVio.models.types.Chat 
{
    public enum Channel {
    	none, global, group, lang, system
    }
}
