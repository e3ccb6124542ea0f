namespace Zaldaren.Text {
    /// <summary>
    /// Chooses where inserted content takes its styles from.
    /// </summary>
    public enum InsertionStyleInheritance {
        /// <summary>
        /// None - self-defined in content being which is inserted.
        /// </summary>
        None,
        /// <summary>
        /// From Document range immediately preceding the insertion.
        /// </summary>
        FromPrevious,
        /// <summary>
        /// From Document range immediately following insertion.
        /// </summary>
        FromFollowing,

        /// <summary>
        /// From Document range immediately preceding insertion or following insertion,
        /// whichever has non-null formatting.
        /// </summary>
        Preserve
    }
}
