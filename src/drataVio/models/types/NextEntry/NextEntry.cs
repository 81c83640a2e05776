/*
 * Maps a next-entry class to the name of its finish action; only building and unitBattle have one,
 * and any other value throws InvalidOperationException.
 */
using System;

using drataVio.core;

namespace drataVio.models.types.NextEntry {

    public static class ClazzExtensions {

        public static string ToFinishString(this Clazz clazz) {
            switch (clazz)
            {
                case Clazz.building:
                    return "finishBuilding";
                case Clazz.unitBattle:
                    return "finishUnitBattle";
                default:
                    throw new InvalidOperationException("clazz = " + clazz);
            }
        }
    }
}
