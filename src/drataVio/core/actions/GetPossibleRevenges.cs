/*
 * Fetches by GET the battles the current user can still take revenge for, based on
 * Models.user.userID at construction.
 */
using drataVio.models;
using drataVio.models.types;
using System;

namespace drataVio.core.actions
{
    public sealed class GetPossibleRevenges : AbstractAction<GetPossibleRevenges.Result>
    {
        public GetPossibleRevenges() : base("getPossibleRevenges", HttpMethod.Get)
        {
            AddField("userID", Models.user.userID);
        }

        public sealed class Entry : GetBattles.AEntry
        {
            /// <summary>
            /// Adds to the shared battle fields the time until which revenge is possible.
            /// </summary>
            public DateTime dtRevengeEnd;
        }

        public sealed class Result : AResult
        {
            public Entry[] battles;
        }
    }
}
