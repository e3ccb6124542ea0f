namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// A folder on disk that a persistence stores its items under.
    /// </summary>
    internal interface IWorkspace
    {
        string RootPath { get; }
    }
}
