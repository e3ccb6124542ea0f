namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// Marks an editor 'View' which will commit its changes back to its model(s).
    /// </summary>
    public interface ICommitView
    {
        /// <summary>
        /// The description names the undo step the view's commit creates.
        /// </summary>
        void UpdateModel(string commitDescription);
    }
}
