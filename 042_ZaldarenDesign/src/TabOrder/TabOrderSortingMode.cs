namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Chooses whether tab indices are sorted automatically or left untouched.
    /// </summary>
    public enum TabOrderSortingMode
    {
        /// <summary>
        /// No tab indexing is performed.
        /// </summary>
        None,
        /// <summary>
        /// Sorts the tab order placing item with tab layout set to before, then layout, then after
        /// and then sorts by initial selection grouping and tgds to the bottom of each group.
        /// </summary>
        DefaultSort
    }
}
