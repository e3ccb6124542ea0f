namespace Zaldaren.Replay.Model.Assets
{
    /// <summary>
    /// Hands out the file assets of a project.
    /// </summary>
    public interface IFileAssetProvider
    {
    }
}
