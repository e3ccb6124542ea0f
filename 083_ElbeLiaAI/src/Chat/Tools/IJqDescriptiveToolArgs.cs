namespace ElbeLia.AI.Chat.Tools
{
    /// <summary>
    /// Describes tool arguments that include a title and description
    /// </summary>
    internal interface IJqDescriptiveToolArgs : IJqToolArgs
    {
        /// <summary>
        /// The title for the object with these tool arguments
        /// </summary>
        string Title { get; }
        /// <summary>
        /// The description for the object with these tool arguments
        /// </summary>
        string Description { get; }
    }
}
