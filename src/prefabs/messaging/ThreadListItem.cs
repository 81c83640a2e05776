/*
 * Binds one message thread summary to a row of an infinite scroller. SetData fills the writer
 * logo, read color, participant labels, timestamp and ignore buttons from the Thread. The ignore
 * and unignore handlers call the server and then rewrite _thread.status locally, so the row
 * updates without a reload. ShowThread fetches the full posts and opens ThreadViewPage with them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.messaging;
using drataVio.models.profiles;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class ThreadListItem : InfiniteScroller<Thread>.Entry
    {
        public Button showThread;

        [Header("Meta Data")]
        public Logo writerLogo;

        public Text writerName;
        public Text participantCount;
        public Text messageStub;
        public Text messageDate;

        [Header("Participants")]
        public GameObject participantContainer;

        public Text participantList;

        [Header("Ignore")]
        public Button ignoreThread;

        public Button unignoreThread;
        public CanvasGroup ignoredIndicator;

        private Thread _thread;

        public override void SetData(Thread data)
        {
            _thread = data;
            // With no participants, the current user's logo is shown instead.
            writerLogo.SetData(_thread.participants.Length == 0 ? Models.user : _thread.participants[0]);
            SetStatus(_thread.status);
            SetParticipants(_thread.participants);
            messageStub.text = _thread.message;
            messageDate.text = GetMessageDateTime(_thread.dt);
            SetIgnoreStates(_thread);
        }

        public void OnShowThreadClick()
        {
            scene.audio.Sound.BUTTON.Play();
            ShowThread();
        }

        public void OnShowParticipantsClick()
        {
            scene.audio.Sound.BUTTON.Play();
            participantContainer.SetActive(true);
        }

        public void OnHideParticipantClick()
        {
            scene.audio.Sound.BUTTON.Play();
            participantContainer.SetActive(false);
        }

        [SuppressMessage("ReSharper", "SimplifyLinqExpression")]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        public void OnIgnoreClick()
        {
            scene.audio.Sound.BUTTON.Play();
            new IgnoreThread(new ActionButton(ignoreThread), _thread.threadID, true)
                .Run(result =>
                {
                    _thread.status = "ignored";
                    SetIgnoreStates(_thread);
                });
        }

        [SuppressMessage("ReSharper", "SimplifyLinqExpression")]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        public void OnUnignoreClick()
        {
            scene.audio.Sound.BUTTON.Play();
            new IgnoreThread(new ActionButton(unignoreThread), _thread.threadID, false)
                .Run(result =>
                {
                    // Unignoring restores the status to "read", so the row is not shown as unread.
                    _thread.status = "read";
                    SetIgnoreStates(_thread);
                });
        }

        [SuppressMessage("ReSharper", "SimplifyLinqExpression")]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        public void ShowThread()
        {
            new GetThread(new ActionButton(showThread), _thread.threadID)
                .Run(result =>
                {
                    // Passes the summary and the fetched posts together; the page uses the summary
                    // for its title, status and replies.
                    Fullscreen.Show<ThreadViewPage>(p =>
                    {
                        p.Init(_thread, result.thread);
                    });
                });
        }

        public void MarkUnread()
        {
            writerName.color = BraretiaColor.GREEN;
        }

        public void MarkRead()
        {
            writerName.color = BraretiaColor.WHITE;
        }

        private static string GetMessageDateTime(DateTime dt)
        {
            var asLocal = dt.ToLocalTime();

            // Messages from today show the short time, older ones the short date, both in local
            // time and the current culture's format.
            return asLocal.Date == DateTime.Today
                ? asLocal.ToString("t")
                : asLocal.ToString("d");
        }

        private void SetStatus(string status)
        {
            // Only the exact status "unread" is shown green. Any other value, including "ignored",
            // is shown white.
            if (status == "unread")
            {
                MarkUnread();
            }
            else
            {
                MarkRead();
            }
        }

        private void SetParticipants(IProfile[] participants)
        {
            participantContainer.SetActive(false);
            writerName.text = MessagingTitleTool.BuildThreadListItemTitle(participants);

            // With one participant or none, the count is cleared and participantList keeps its
            // previous text.
            if (participants.Length > 1)
            {
                participantCount.text = MessagingTitleTool.BuildParticipantCount(participants);
                participantList.text = MessagingTitleTool.BuildParticipantList(participants);
            }
            else
            {
                participantCount.text = string.Empty;
            }
        }

        [SuppressMessage("ReSharper", "SimplifyLinqExpression")]
        private void SetIgnoreStates(Thread thread)
        {
            // A thread with any admin participant cannot be ignored, so both buttons are hidden
            // and the row is drawn at full opacity.
            if (thread.participants.Any(p => p is IAdminProfile))
            {
                ignoreThread.SetActive(false);
                unignoreThread.SetActive(false);
                ignoredIndicator.alpha = 1f;
                return;
            }

            var threadDidGetIgnored = thread.status == "ignored";
            ignoreThread.SetActive(!threadDidGetIgnored);
            unignoreThread.SetActive(threadDidGetIgnored);
            // Ignored threads are dimmed to 35% opacity.
            ignoredIndicator.alpha = threadDidGetIgnored ? 0.35f : 1f;
        }
    }
}
