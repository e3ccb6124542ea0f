namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Provides a package manifest: its localization, the metas of its packages and word of its
    /// updates.
    /// </summary>
    public interface IPackageManifestDataProvider<out T> : IPackageManifestDataProvider, IManifestDataProvider<T>
    {
    }
}
