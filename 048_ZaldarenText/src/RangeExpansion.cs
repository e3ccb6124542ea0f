namespace Zaldaren.Text {
    /// <summary>
    /// Chooses how far a block style application extends beyond the passed range.
    /// </summary>
    public enum RangeExpansion {
        /// <summary>
        /// Default. Sets style exactly to the passed range.
        /// </summary>
        None,
        /// <summary>
        /// Mid-level block based on exactly the passed range.
        /// </summary>
        Block,

        /// <summary>
        /// Mid-level block including the end of the list.
        /// </summary>
        EndOfList,

        /// <summary>
        /// Mid-level block including the start AND end of the list.
        /// NOTE: In Word, this has the effect of pushing the list down lower in the numbering
        /// list so that numbering will continue on the outer list, not the other way around.
        /// </summary>
        StartAndEndOfList
    }
}
