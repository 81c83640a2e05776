/*
 * Compose form for a message to up to 20 user recipients. Search text is sent to the server for
 * suggestions, which are shown as pooled RecipientItem choices; picking one moves the profile into
 * the recipient list, redrawn as delete-mode items. Sending checks recipients and text, posts the
 * message, then clears the list and text and refreshes the thread list. Every recipient change and
 * message edit re-evaluates the send button, and Update closes the suggestion list when a tap
 * lands on certain named elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.profiles;
using prefabs;
using scene.audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class MessageForm : MonoBehaviour
    {
        public ThreadListPage threadList;
        public InputField searchInput;
        public Button searchButton;
        public Button closeResultsButton;
        public GameObject recipientsList;
        public InputField message;
        public GameObject choiceContainer;
        public GameObject noResulstHint;
        public RecipientItem participantPrefab;
        public Button submitButton;

        /// <summary>
        /// Selected recipients in order. This list feeds the recipient items, the send checks and
        /// the suggestion request.
        /// </summary>
        private readonly List<IUserProfile> _recipients = new List<IUserProfile>();
        /// <summary>
        /// The choice and recipient pools are separate but built from the same prefab in Awake, so
        /// either list can be rebuilt without touching the other.
        /// </summary>
        private GOPool<RecipientItem> _choicePool;
        private GOPool<RecipientItem> _recipientsPool;
        /// <summary>
        /// Names of selected UI objects whose tap closes the suggestion list.
        /// </summary>
        private HashSet<string> elementsThatCloseTheResultList = new HashSet<string>() { "", "messageInput", "searchButton", "closeResultsButton", "send"};

        private void Awake()
        {
            _choicePool = GOPool.Create(participantPrefab);
            _recipientsPool = GOPool.Create(participantPrefab);
        }

        private void OnEnable()
        {
            searchInput.text = string.Empty;
            UpdateRecipients();
            UpdateSendButton();
            HideSearchResults();
        }

        private void Update()
        {
            // A mouse press or a single-tap touch counts as a tap, and only taps over UI are
            // considered.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).tapCount == 1)){
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    // Closes the results when nothing is selected or the selected object's name is
                    // in the set. Taps that select other elements leave the results open.
                    if (!EventSystem.current.currentSelectedGameObject || elementsThatCloseTheResultList.Contains(EventSystem.current.currentSelectedGameObject.name))
                    {
                        HideSearchResults();
                    }
                }
            }
        }

        public void OnBackgroundClick()
        {
            choiceContainer.SetActive(false);
        }

        public void OnSendMessageClick()
        {
            Sound.BUTTON.Play();
            TrySendMessage();
        }

        private void TrySendMessage()
        {
            // The recipient check runs first and short-circuits, so at most one error dialog shows
            // per attempt.
            if (CheckRecipients() && CheckMessage())
            {
                SendMessage();
            }
        }

        private bool CheckRecipients()
        {
            if (_recipients.Count == 0) 
            {
                Dialog.Error(Models.i18n.Get("message.compose.noRecipient"));
                return false;
            }
            
            // This upper bound matches the 20 enforced in SelectRecipient.
            if (_recipients.Count > 20) 
            {
                Dialog.Error(Models.i18n.Get("message.compose.tooManyRecipients"));
                return false;
            }
            
            return true;
        }

        private bool CheckMessage()
        {
            string text = message.text.Trim();
            
            if (String.IsNullOrEmpty(text))
            {
                Dialog.Error(Models.i18n.Get("message.compose.noMessage"));
                return false;
            }

            return true;
        }

        private void SendMessage()
        {
            string text = message.text.Trim();
            
            new SendMessage(new ActionButton(submitButton), _recipients, text)
                .Run(delegate(DefaultResult a)
                {
                    // Inside the send callback, recipients and text are cleared and the thread
                    // list is refreshed.
                    _recipients.Clear();
                    UpdateRecipients();
                    message.text = string.Empty;
                    threadList.Refresh();
                });
        }

        private void CreateRecipientsChoice(IUserProfile[] suggestions)
        {
            // Mark before and Trim after the AddTo calls rebuild the pooled choices for the
            // current suggestions.
            _choicePool.Mark();

            foreach (IUserProfile suggestion in suggestions)
            {
                _choicePool.AddTo(choiceContainer).Init(suggestion, this);
            }

            _choicePool.Trim();
        }

        public void OnStartSearchClick()
        {
            Sound.BUTTON.Play();
            StartGetSuggestions();
        }

        private void StartGetSuggestions()
        {
            string input = searchInput.text.Trim();

            // Empty or whitespace-only input shows the no-results hint without a server request.
            if (String.IsNullOrEmpty(input))
            {
                ShowSearchResults(false);
                return;
            }
            
            // The current recipients are passed along with the query.
            new GetSuggestions(new ActionButton(searchButton), input, _recipients)
                .Run(delegate(GetSuggestions.Result result)
                {
                    if (result.suggestions.Length > 0) 
                    {
                        CreateRecipientsChoice(result.suggestions);
                    }
                    // Choices are rebuilt only when there are suggestions. With none, the hint
                    // shows and the choice container stays hidden.
                    ShowSearchResults(result.suggestions.Length > 0);
                });
        }

        public bool SelectRecipient(IUserProfile recipient)
        {
            // Example: with 20 recipients already chosen, a 21st pick shows the too-many error and
            // returns false, leaving the list unchanged.
            if (_recipients.Count >= 20)
            {
                Dialog.Error(Models.i18n.Get("message.compose.tooManyRecipients"));
                return false;
            }
            _recipients.Add(recipient);
            UpdateRecipients();
            UpdateSendButton();
            
            // A successful pick closes the results and clears the search field for the next name.
            HideSearchResults();
            searchInput.text = string.Empty;

            return true;
        }

        private void UpdateRecipients()
        {
            _recipientsPool.Mark();

            foreach (IUserProfile recipient in _recipients)
            {
                RecipientItem item = _recipientsPool.AddTo(recipientsList);
                item.Init(recipient, this);
                // Selected recipients switch to delete mode after Init, which always sets select
                // mode.
                item.SetMode(RecipientItem.Mode.DELETE);
            }

            _recipientsPool.Trim();
        }

        public void UnselectRecipient(IUserProfile recipient)
        {
            // Removes the first matching profile, then redraws the list and the send button.
            _recipients.Remove(recipient);
            UpdateRecipients();
            UpdateSendButton();
        }

        public void OnMessageValueChanged()
        {
            UpdateSendButton();
        }

        private void UpdateSendButton()
        {
            // Unlike CheckMessage, this tests the untrimmed text, so whitespace alone enables the
            // button but is rejected on send.
            bool enabled = _recipients.Count > 0 && !String.IsNullOrEmpty(message.text);
            submitButton.interactable = enabled;
        }


        public void ShowSearchResults(bool hasResults)
        {
            choiceContainer.SetActive(hasResults);
            noResulstHint.SetActive(!hasResults);
            // While results are open, the close-results button takes the search button's place;
            // HideSearchResults swaps them back.
            searchButton.SetActive(false);
            closeResultsButton.SetActive(true);
        }

        private void HideSearchResults()
        {
            choiceContainer.SetActive(false);
            noResulstHint.SetActive(false);
            searchButton.SetActive(true);
            closeResultsButton.SetActive(false);
        }

        public void OnHideResultsClick()
        {
            Sound.BUTTON.Play();
            HideSearchResults(); 
        }
    }
}
