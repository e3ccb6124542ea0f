namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for classes to create a new workspace store.
    /// </summary>
    public interface IWorkspaceStoreFactory
    {
        /// <summary>
        /// Creates the specified file path.
        /// </summary>
        /// <param name="filePath">The file path to load.</param>
        /// <returns>A new loaded instance of a workspace store.</returns>
        IWorkspaceStore Create(string filePath);
    }
}
