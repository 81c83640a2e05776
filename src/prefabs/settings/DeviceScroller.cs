/*
 * Device list scroller that carries the page reference its DeviceEntry rows read in Init.
 */
using drataVio.core.actions;

namespace prefabs.settings
{
	public sealed class DeviceScroller : InfiniteScroller<GetDevices.UserDevice>
	{
		public DeviceManagerPage deviceManager { get; set; }
	}
}
