/*
 * Binds the generic infinite scroller to transport history entries and adds no behaviour of its
 * own.
 */
using drataVio.core.actions;

namespace prefabs {
    public class TransportScroller : InfiniteScroller<GetTransports.TransportEntry> {
    }
}
