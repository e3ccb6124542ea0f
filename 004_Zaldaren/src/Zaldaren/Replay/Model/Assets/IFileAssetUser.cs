namespace Zaldaren.Replay.Model.Assets
{
    /// <summary>
    /// Something that uses file assets and finds them again through a provider.
    /// </summary>
    public interface IFileAssetUser
    {
    }
}
