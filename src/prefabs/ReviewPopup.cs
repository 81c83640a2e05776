/*
 * Two-step popup that asks for a store review or for written feedback. Every exit path deactivates
 * the object, and OnDisable then destroys it, so each showing uses a new instance that starts on
 * the first page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;

namespace prefabs {

    public class ReviewPopup : MonoBehaviour {

        public GameObject initialPage;
        public GameObject feedbackPage;

        public InputField feedback;
        public Button submitFeedback;

        void OnEnable() {
            initialPage.SetActive(true);
            feedbackPage.SetActive(false);
        }

        void OnDisable() {
            // Any deactivation, including cancel, destroys the popup.
            Destroy(gameObject);
        }

        // action

        public void OnStartFeedbackButtonClick() {
            initialPage.SetActive(false);
            feedbackPage.SetActive(true);
        }

        public void OnCancelReviewButtonClick() {
            gameObject.SetActive(false);
        }

        public void OnCancelFeedbackButtonClick() {
            gameObject.SetActive(false);
        }

        public void OnReviewButtonClick() {
            gameObject.SetActive(false);
            App.OpenStore();
        }

        public void OnSubmitFeedbackClick() {
            string feedbackText = feedback.text.Trim();
            // Feedback that is empty or only whitespace shows an error and leaves the popup open.
            if (String.IsNullOrEmpty(feedbackText)) {
                Dialog.Error(Models.i18n.Get("review.feedback.length"));
                return;
            }

            // The submit button is passed to the action, and the popup closes once a result comes
            // back.
            new SubmitReviewFeedback(new ActionButton(submitFeedback), feedbackText)
                .Run((result) => {
                    gameObject.SetActive(false);
                });

        }
    }
}
