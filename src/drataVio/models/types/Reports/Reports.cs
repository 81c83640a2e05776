/*
 * Localizes a battle result by using its enum name as the i18n key.
 */
using drataVio.core;

namespace drataVio.models.types.Reports {

    public static class ResultExtensions {

        public static string GetI18n(this BattleResult result) { return Models.i18n.Get(result.ToString()); }
    }
}
