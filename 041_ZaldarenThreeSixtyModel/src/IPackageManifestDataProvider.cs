namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a data provider for package manifests
    /// </summary>
    public interface IPackageManifestDataProvider
    {
        /// <summary>
        /// Gets the localization
        /// </summary>
        /// <returns>The localization</returns>
        ILocalization Localization { get; }
    }
}
