/*
 * Change-event model holding a per-building integer map, reporting itself as the wares model type.
 */
using System.Collections.Generic;

namespace drataVio.models {
    public sealed class Wares : ChangeEventSource<Wares> {
        public Dictionary<string, int> buildings;

        public override Models.Types type {
            get {
                return Models.Types.wares;
            }
        }
    }
}
