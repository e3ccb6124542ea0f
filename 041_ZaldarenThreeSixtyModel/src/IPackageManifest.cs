namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a package manifest
    /// </summary>
    public interface IPackageManifest
    {
        /// <summary>
        /// Gets the localization
        /// </summary>
        /// <returns>
        /// The localization
        /// </returns>
        ILocalization Localization { get; }
    }
}
