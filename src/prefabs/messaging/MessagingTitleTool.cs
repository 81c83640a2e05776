/*
 * Builds display titles for message threads from participant profiles. Each profile's name is
 * resolved through a visitor that reads user and admin names and group text. List items show only
 * the first participant, while the thread title adds the localized default title and, with several
 * participants, a count of the others.
 */
using drataVio.models;
using drataVio.models.profiles;
using System;
using System.Text;

namespace prefabs.messaging
{
    public static class MessagingTitleTool
    {
        /// <summary>
        /// One shared instance; Select returns the field that the last Visit call set.
        /// </summary>
        private static readonly NameSelector nameSelector = new NameSelector();

        public static string BuildDefaultTitle()
        {
            return Models.i18n.Get("messages.threads.user.title");
        }

        public static string BuildThreadListItemTitle(IProfile[] participants)
        {
            return BuildTitle(participants);
        }

        public static string BuildThreadTitle(IProfile[] participants)
        {
            return BuildDefaultTitle() + " - " + BuildTitle(participants, true);
        }

        public static string BuildParticipantCount(IProfile[] participants)
        {
            // Example: four participants give ' and 3 others', in fixed English text.
            return " and " + (participants.Length - 1).ToString("N0") + " others";
        }
        
        public static string BuildParticipantList(IProfile[] participants)
        {
            // Expects at least one participant, since participants[0] is read first and shown in
            // bold.
            StringBuilder sb = new StringBuilder(nameSelector.Select(participants[0]).Bold());

            for (int i = 1; i < participants.Length; i++)
            {
                sb.Append(", ").Append(nameSelector.Select(participants[i]));
            }

            return sb.ToString();
        }

        private static string BuildTitle(IProfile[] participants, bool addAdditionalParticipantsCount = false)
        {
            // With no participants, the title is the current user's name in italics.
            if (participants.Length == 0)
            {
                return nameSelector.Select(Models.user).Italic();
            }
            if (participants.Length == 1)
            {
                return nameSelector.Select(participants[0]);
            }

            // With several participants, only the first name is shown, optionally followed by the
            // count. For example, three participants with the flag give 'Name and 2 others'.
            string title = nameSelector.Select(participants[0]);
            if (addAdditionalParticipantsCount)
            {
                title += BuildParticipantCount(participants);
            }
            return title;
        }

        private sealed class NameSelector : IProfileView
        {
            private string result;

            public string Select(IProfile profile)
            {
                profile.Accept(this);
                return result;
            }

            public void Visit(IUserProfile profile)
            {
                result = profile.name;
            }

            public void Visit(INpcProfile profile)
            {
                // NPC profiles have no name here; passing one makes Select throw
                // NotSupportedException.
                throw new NotSupportedException();
            }

            public void Visit(IGroupProfile profile)
            {
                result = profile.GroupText();
            }

            public void Visit(IAdminProfile profile)
            {
                result = profile.name;
            }
        }
    }
}
