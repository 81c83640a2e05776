/*
 * Drives the controls a user sees when applying to another group: start, stop, submit and cancel
 * buttons plus a message field. Init sets the first visibility from whether the user already has a
 * group and from the group's searching and applying flags. Each click handler plays the button
 * sound and then switches which controls are visible. Submit and cancel send server actions and
 * change the controls only in their success callbacks.
 */
using UnityEngine;
using System;
using prefabs.group;
using scene.audio;
using drataVio.models;
using UnityEngine.UI;
using drataVio.core.actions;
using drataVio.models.profiles;
using drataVio.core;

namespace prefabs.group
{
	public class GroupApplicationHandler : MonoBehaviour {
		public Button applicationStart;
		public Button applicationStop;
		public Button applicationSubmit;
		public Button applicationCancel;
		public InputField applicationText;
		public Text noApplication;

        IGroupProfileable _group;

		public void Init(IGroupProfileable group) {
            _group = group;
			// Start is offered only when the user has no group, the group is searching and no
			// application to it is pending.
			applicationStart.SetActive(!Models.user.hasGroup && _group.searching && !_group.applying);
			applicationStop.SetActive(false);
			applicationSubmit.SetActive(false);
			applicationText.SetActive(false);
			// A pending application shows only the cancel button.
			applicationCancel.SetActive(_group.applying);
			// Shown when the user has no group and this group is not accepting applications.
			noApplication.SetActive(!Models.user.hasGroup && !_group.searching);
		}
		
		public void OnStartApplicationClick()
		{
			Sound.BUTTON.Play();
			StartApplication();
		}
		
		public void OnStopApplicationClick()
		{
			Sound.BUTTON.Play();
			StopApplication();
		}
		
		public void OnSubmitApplicationClick()
		{
			// Returns without sound or message; the dialog that explains the refusal is shown only
			// from StartApplication.
			if (!Models.user.CanJoinGroup()) return;
            
            Sound.BUTTON.Play();            
			SubmitApplication();
		}
		
		public void OnCancelApplicationClick()
		{
			Sound.BUTTON.Play();
			CancelApplication();
		}
		
		private void StartApplication() {
            if (!Models.user.CanJoinGroup())
            {
                Dialog.Ok(Models.i18n.Get("group.join.noClanTentTitle"), Models.i18n.Get("group.join.noClanTentMessage"));
                return;
            }
			// Clears text from an earlier attempt before the field is shown again.
			applicationText.text = string.Empty;
			applicationStart.SetActive(false);
			applicationStop.SetActive(true);
			applicationSubmit.SetActive(true);
			applicationText.SetActive(true);
		}
		
		private void StopApplication() {
			applicationStart.SetActive(true);
			applicationStop.SetActive(false);
			applicationSubmit.SetActive(false);
			applicationText.SetActive(false);
		}

		private void SubmitApplication() {
		    // Sends the trimmed message with the submit button wrapped in an ActionButton; on
		    // success the form closes and cancel is offered.
		    new AddApplication(
		        new ActionButton(applicationSubmit),
                _group.groupID,
				applicationText.text.Trim()
			).Run(a => {
				applicationStop.SetActive(false);
				applicationSubmit.SetActive(false);
				applicationText.SetActive(false);
				applicationCancel.SetActive(true);
			});
		}

		private void CancelApplication()
        {
            new CancelApplication(new ActionButton(applicationCancel), _group.groupID).Run(a =>
            {
                applicationStart.SetActive(true);
                applicationCancel.SetActive(false);
            });
		}
	}
}
