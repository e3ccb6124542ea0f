namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents an asset factory for packages
    /// </summary>
    /// <typeparam name="T">The type of the package meta</typeparam>
    public interface IPackageAssetFactory<in T> where T : IPackageMeta
    {
        /// <summary>
        /// Gets whether any version of the package exists
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        /// <returns>Whether any version of the package exists</returns>
        bool AnyPackageVersionExists(T packageMeta);

        /// <summary>
        /// Gets the path of the package
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        /// <returns>The package path</returns>
        IPersistencePath GetFullPath(T packageMeta);

        /// <summary>
        /// Loads all versions of the package
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        /// <returns>The package versions</returns>
        System.Collections.Generic.IEnumerable<IAsset> LoadAllPackages(T packageMeta);

        /// <summary>
        /// Loads a package
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        /// <returns>The package</returns>
        IAsset LoadPackage(T packageMeta);

        /// <summary>
        /// Creates a package
        /// </summary>
        /// <param name="packageMeta">The package meta</param>
        IDownloadableAsset CreatePackage(T packageMeta);

        /// <summary>
        /// Deletes a package
        /// </summary>
        /// <remarks>
        /// Does nothing if the package is not present
        /// </remarks>
        /// <param name="packageMeta">The package meta</param>
        void DeletePackage(T packageMeta);

        /// <summary>
        /// Returns whether two assets in the first and second factories are matches
        /// </summary>
        /// <param name="first">The first asset</param>
        /// <param name="second">The second asset</param>
        /// <returns>Whether the assets are matched</returns>
        bool AreMatch(IAsset first, IAsset second);
    }
}
