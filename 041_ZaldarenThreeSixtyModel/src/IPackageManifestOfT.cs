namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A package manifest: its localization and the metas of its packages.
    /// </summary>
    public interface IPackageManifest<out T> : IPackageManifest, IManifest<T>
    {
    }
}
