namespace Zaldaren.Windows.Forms.Commands
{
    /// <summary>
    /// Command interface for a secondary editing tab context
    /// </summary>
    public interface ISecondaryEditingContextCommand
    {
        /// <summary>
        /// Indicates whether the associated tab is contextual
        /// </summary>
        /// <value><c>true</c> if [tab is contextual]; otherwise, <c>false</c>.</value>
        bool TabIsContextual { get; }

        /// <summary>
        /// Gets the index which defines the tab placement in the ribbon
        /// </summary>
        /// <value>The index.</value>
        int Index { get; }
    }
}
