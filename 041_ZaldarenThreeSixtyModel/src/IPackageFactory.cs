namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a factory for packages
    /// </summary>
    /// <typeparam name="T">The type of the package meta</typeparam>
    public interface IPackageFactory<out T> where T : IPackageMeta
    {
        /// <summary>
        /// Gets the package library
        /// </summary>
        /// <returns>The package library</returns>
        IPackageLibrary<T> Library { get; }

        /// <summary>
        /// Gets the localizer
        /// </summary>
        /// <returns>The localizer</returns>
        ILocalizer Localizer { get; }

        /// <summary>
        /// Returns whether the library is valid
        /// </summary>
        /// <returns>Whether the library is valid</returns>
        bool IsValid { get; }

    }
}
