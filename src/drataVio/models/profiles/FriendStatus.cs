/*
 * Friendship states, nested in the partial UserProfile class and so referred to as
 * UserProfile.FriendStatus.
 */
namespace drataVio.models.profiles {
    public partial class UserProfile {
    public enum FriendStatus {
        none, disabled, pending,
        confirmed, active, self
    }
    }
}
