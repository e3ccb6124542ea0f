namespace VidGrab
{
    /// <summary>
    /// Sorting type for files. Use it when you apply sorting method to file list items.
    /// </summary>
    public enum TFileSort
    {
        /// <summary>
        /// By time ascending order.
        /// </summary>
        fs_TimeAsc,
        /// <summary>
        /// By time descending order. 
        /// </summary>
        fs_TimeDesc,
        /// <summary>
        /// By filename ascending order.
        /// </summary>
        fs_NameAsc,
        /// <summary>
        /// By filename descending order.
        /// </summary>
        fs_NameDesc
    };
}
