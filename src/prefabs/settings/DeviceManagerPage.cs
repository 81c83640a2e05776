/*
 * Device manager subpage. It wires itself into its DeviceScroller in Awake, then reloads the
 * device list from the server each time it is enabled. The scroller stays hidden while GetDevices
 * runs and is filled and shown again when the result arrives.
 */
using drataVio.core;
using drataVio.core.actions;
using scene.audio;

namespace prefabs.settings
{
	public class DeviceManagerPage : AFullscreenSubpage
	{
		public DeviceScroller deviceScroller;
		
		public override string GetTitle()
		{
			return drataVio.models.Models.i18n.Get("deviceManager");
		}
		
		void Awake()
		{
			deviceScroller.deviceManager = this;
		}

		void OnEnable()
		{
			Refresh();
		}

		public void Refresh()
		{
			deviceScroller.SetActive(false);
			new GetDevices().Run(result => {
				deviceScroller.SetData(result.devices);
				deviceScroller.SetActive(true);
			});
		}		
		
		public void OnToggleClick()
		{
			Sound.BUTTON.Play();
			
			// Showing the page again triggers OnEnable, which reloads the list.
			this.gameObject.SetActive(!this.gameObject.activeSelf);
		}
	}
}
