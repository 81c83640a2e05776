/*
 * Draws the editor's live preview. The active face's sex selects the male or female layout, and
 * each slot in Slot.ALL_SLOTS becomes its active item id, or 0 when empty.
 */
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.types;
using System.Linq;

namespace prefabs.profile {
 public class PreviewImageController : AbstractAvatarImage {
     public void SetData(Dictionary<Slot, Constants.AvatarItem> actives)
     {
       Constants.AvatarItem ai;

       // Requires a face entry; the indexer throws without one.
       SetAllPositions(actives[Slot.face].sex == Constants.AvatarItem.MALE ? AvatarItemPositions.male : AvatarItemPositions.female);

       var avatarItem = (from v in Slot.ALL_SLOTS
         select actives.TryGetValue(v, out ai) ? ai.id : 0).ToArray();

       SetAllImages(avatarItem);
     }
   }
 }
