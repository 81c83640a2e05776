namespace drataVio.models.types.Happening {
    // Status of a Happening.
    public enum Status {
        // Event isn't active but will be - event in advance.
        upcoming,

        // Event is ongoing.
        active,

        // Event will be done, but all fights have to be completed first.
        warmup,

        // Event is outdated, no fights possible anymore.
        cooldown,

        // Event is outdated, all fights completed, will be deleted after cooldown-time.
        done
    }
}
