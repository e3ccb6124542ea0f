namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Empties a workspace folder, quietly giving up on what it cannot remove.
    /// </summary>
    internal interface IWorkspaceCleaner
    {
        void TryClean(string rootPath);
    }
}
