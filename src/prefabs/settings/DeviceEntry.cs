/*
 * One row in the device manager list, showing a registered device's name, model and platform icon
 * and offering rename and delete. Init takes the owning DeviceManagerPage from the DeviceScroller,
 * which the page sets in its Awake. Rename and delete each run a server action on their button and
 * then ask the page to Refresh, which reloads the list with the new data. The device whose token
 * matches this app's own is highlighted and cannot be deleted.
 */
using System;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings
{
	public class DeviceEntry : InfiniteScroller<GetDevices.UserDevice>.Entry
	{
		private const int MIN_NAME_LENGTH = 3;
		private const int MAX_NAME_LENGTH = 32;
		
		public Text deviceName;
		public GameObject editContainer;
		public InputField newName;
		public Text description;
		public Button buttonDelete;
		public Button buttonRename;
		
		public Image editorIcon;
		public Image androidIcon;
		public Image iosIcon;
		public Image winIcon;
		public Image macIcon;
		public Image webglIcon;

		private DeviceManagerPage _deviceManager;
		private GetDevices.UserDevice _device;
		
		public override void Init(InfiniteScroller scroller)
		{
			// The scroller holding these entries must be a DeviceScroller. Its deviceManager is
			// used for every refresh after a rename or delete.
			_deviceManager = (scroller as DeviceScroller).deviceManager;
		}

		public override void SetData(GetDevices.UserDevice data)
		{
			_device = data;

			// The edit field also gets the current name, so editing begins from it.
			deviceName.text = newName.text = _device.name;
			description.text = _device.model;

			// Matching tokens identify the device running the app, which is shown in blue with its
			// delete button hidden. Each branch sets both colours and the button, so a row never
			// keeps the other branch's look.
			if (_device.token == App.instance.deviceIdentifier.GetToken())
			{
				deviceName.color = BraretiaColor.BLUE;
				description.color = BraretiaColor.BLUE;
				buttonDelete.SetActive(false);
			}
			else
			{
				deviceName.color = BraretiaColor.WHITE;
				description.color = BraretiaColor.WHITE;
				buttonDelete.SetActive(true);
			}
			
			SetPlatformIcon(_device);
		}

		private void SetPlatformIcon(GetDevices.UserDevice device)
		{
			editorIcon.SetActive(false);
			androidIcon.SetActive(false);
			iosIcon.SetActive(false);
			winIcon.SetActive(false);
			macIcon.SetActive(false);
			webglIcon.SetActive(false);
			// All icons are hidden first so exactly one stays visible. Any platform not listed,
			// such as an editor, falls to the editor icon.
			switch(device.platformID)
			{
			case RuntimePlatform.OSXPlayer:
				macIcon.SetActive(true);
				break;
			case RuntimePlatform.WindowsPlayer:
				winIcon.SetActive(true);
				break;
			case RuntimePlatform.Android:
				androidIcon.SetActive(true);
				break;
			case RuntimePlatform.IPhonePlayer:
				iosIcon.SetActive(true);
				break;
			case RuntimePlatform.WebGLPlayer:
				webglIcon.SetActive(true);
				break;
			default:
				editorIcon.SetActive(true);
				break;
			}
		}

		public void OnEditDeviceNameClick()
		{
			Sound.BUTTON.Play();
			editContainer.SetActive(true);
		}

		public void OnCancelRenameDeviceClick()
		{
			Sound.BUTTON.Play();
			
			editContainer.SetActive(false);
			newName.text = _device.name;
		}

		public void OnSubmitDeviceNameClick()
		{
			Sound.BUTTON.Play();
			
			var deviceName = newName.text.Trim();
			// The name is trimmed before the length check against 3 and 32, so surrounding spaces
			// neither count nor get saved.
			if (!deviceName.CheckLength(MIN_NAME_LENGTH, MAX_NAME_LENGTH))
			{
				Dialog.Ok(Models.i18n.Get("error"), Models.i18n.Get("deviceName.minLengthError"));
				return;
			}

			// The edit box closes only when the rename action reports back. The refresh then
			// reloads the list so the new name appears.
			new RenameDevice(new ActionButton(buttonRename), _device, deviceName).Run(_ => {
				editContainer.SetActive(false);
				_deviceManager.Refresh();
			});
		}

		public void OnDeleteDeviceClick()
		{
			Sound.BUTTON.Play();
			
			// The device is removed only after the player confirms, and on success the list
			// reloads without it.
			Dialog.YesNo(Models.i18n.Get("deleteDeviceTitle"), Models.i18n.Get("deleteDeviceText"), () => {
				new DeleteDevice(new ActionButton(buttonDelete), _device).Run(_ => {
					_deviceManager.Refresh();
				});
			}, null, null);		 
		}
	}
}
