/*
 * Shows this decoration's GameObject only when the user's townDecorations contain decorationID,
 * and hides it otherwise.
 */
using System.Linq;
using UnityEngine;
using drataVio.models.profiles;

namespace town.environment
{
    public class TownDecorationController : ATownDecoration
    {
        public int decorationID;

        public override void MaybeShow(IUserProfileable user)
        {
            var show = user.townDecorations.Contains(decorationID);
            gameObject.SetActive(show);
        }
    }
}
