/*
 * Shows one thread's posts and lets the user reply. Init is called with the thread summary and its
 * posts, first from ThreadListItem and again after each sent reply with the server's updated
 * posts. The post pool is static, so it is shared by every instance of this page and built from
 * the first instance's prefab.
 */
using System.Linq;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.messaging;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.messaging
{
    public class ThreadViewPage : FullscreenWindow
    {
        public Text titleText;

        public Logo userLogo;
        public ThreadPost postPrefab;
        public GameObject postList;
        public GameObject replyField;
        public InputField replyInput;
        public Button replyButton;

        private Thread _thread;
        private static GOPool<ThreadPost> _postPool;

        public void Init(Thread thread, Post[]
            posts)
        {
            if (_postPool == null)
            {
                _postPool = GOPool.Create(postPrefab);
            }

            _thread = thread;

            if (_thread.status == "unread")
            {
                // Only notifies the server; the local status field keeps the value "unread".
                new MarkThreadRead(_thread.threadID).Run();
            }

            titleText.text = MessagingTitleTool.BuildThreadTitle(_thread.participants);
            userLogo.SetData(Models.user);

            // Allow sending of messages only if all participants are users
            var showReplyField = thread.participants.All(p => p is IUserProfile);
            replyField.SetActive(showReplyField);

            // Posts are drawn from the pool between Mark and Trim, in the order the server
            // returned them.
            _postPool.Mark();
            foreach (var post in posts)
            {
                _postPool.AddTo(postList).Init(post, post.writer.IsMyUserOrGroup());
            }
            _postPool.Trim();

            replyInput.text = string.Empty;
            // Clears the input and disables the reply button until text is entered.
            OnReplyValueChanged();
        }

        public void OnReplyValueChanged()
        {
            // Whitespace counts as text, so a reply made only of spaces can be sent.
            var enabled = !string.IsNullOrEmpty(replyInput.text);
            replyButton.interactable = enabled;
        }

        public void OnReplyButtonClick()
        {
            scene.audio.Sound.BUTTON.Play();
            if (!string.IsNullOrEmpty(replyInput.text))
            {
                new SendReply(new ActionButton(replyButton), _thread, replyInput.text)
                    .Run(result => { Init(_thread, result.thread); });
            }
        }
    }
}
