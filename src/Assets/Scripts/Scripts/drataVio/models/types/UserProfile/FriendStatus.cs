namespace drataVio.models.types.UserProfile {
    public enum FriendStatus {
        none, disabled, pending,
        confirmed, active, self
    }
}
