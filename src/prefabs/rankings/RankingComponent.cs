using System;
using NonSerializedAttribute = System.NonSerializedAttribute;

namespace prefabs.rankings
{
    /// <summary>
    /// Flags to configure what parts a ranking should be constructed from.
    /// If empty will construct only a list composed of button and text.
    /// </summary>
    [FlagsAttribute]
    public enum RankingComponent
    {
        /// <summary>
        /// No member is 0. The empty set is default(RankingComponent), which gives the plain
        /// button-and-text list.
        /// </summary>
        Navigation            = 1 << 0,
        Details               = 1 << 1,
        Preview               = 1 << 2,
        Description           = 1 << 3,
        YearMonthSelector     = 1 << 4
    }
}
