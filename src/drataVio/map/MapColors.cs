/*
 * The map colour palette. Private base colours are aliased by public role names, and several roles
 * share one colour: BLUE for conquered and user regions, RED for current and challenge regions.
 * Color32 channels from 0 to 255 become Color floats from 0 to 1. Static initializers run in
 * textual order, so the base colours must stay declared before the public fields that copy them.
 */
using UnityEngine;
using models;

namespace drataVio.map
{
    public static class MapColors
    {
        private static readonly Color NONE = BraretiaColor.TRUE_WHITE;
        private static readonly Color GREY = new Color32(187, 187, 187, 255);
        private static readonly Color BLUE = new Color32(160, 200, 255, 255);
        private static readonly Color GREEN = new Color32(190, 234, 165, 255);
        private static readonly Color RED = new Color32(242, 151, 133, 255);
        private static readonly Color GOLD = new Color32(255, 221, 137, 255);

        public static readonly Color defaultRegion = NONE;
        public static readonly Color currentRegion = RED;
        public static readonly Color conqueredRegion = BLUE;
        public static readonly Color userRegion = BLUE;
        public static readonly Color groupWarRegion = GOLD;
        public static readonly Color challengeRegion = RED;

        public static readonly Color freeSector = GREY;
        public static readonly Color battledSector = RED;
        public static readonly Color conqueredSector = BLUE;
        public static readonly Color conqueredByMe = BLUE;
        public static readonly Color conqueredByGroup = GREEN;
        public static readonly Color conqueredByOpponent = RED;

        public static readonly Color happeningDefault = GREY;
        public static readonly Color happeningWarmup = GREEN;
        public static readonly Color happeningActive = RED;
        public static readonly Color happeningCooldown = GREY;
    }
}
