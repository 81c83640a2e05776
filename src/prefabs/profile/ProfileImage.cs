/*
 * Renders a profile's avatar from its image string. The parsed ids fill every slot, and the
 * configured sex of the face item picks the male or female layout.
 */
using drataVio.models.profiles; using drataVio.models;using System.Collections.Generic; using drataVio.models.types;
using drataVio.core.actions; using drataVio.core;

namespace prefabs.profile {
 public class ProfileImage : AbstractAvatarImage {

     public void SetData(IUserProfile profile)
     {
       var imgArr = parseAvatarString(profile.image);
       var faceItem = Models.con.avatarItems[imgArr[(int)Slot.face]];

       SetAllPositions(faceItem.sex == Constants.AvatarItem.MALE ? AvatarItemPositions.male : AvatarItemPositions.female);
       SetAllImages(imgArr);
     }
   }
 }
