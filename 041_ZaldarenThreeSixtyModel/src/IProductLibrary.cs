using System;
using System.Threading.Tasks;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a library of products
    /// </summary>
    public interface IProductLibrary : IPackageLibrary<IProductMeta>
    {
        /// <summary>
        /// Raised when the library has been updated.
        /// </summary>
        event EventHandler<EventArgs> Updated;

        /// <summary>
        /// Gets the last synchronization task.
        /// </summary>
        Task SynchronizationTask { get; }

        /// <summary>
        /// Returns the path to an installer.
        /// </summary>
        /// <param name="productId">The product ID.</param>
        string GetInstallerPath(string productId);

        /// <summary>
        /// Fetches the remote manifest as a JSON string.
        /// </summary>
        Task<string> GetVersionStatusAsync();

        /// <summary>
        /// Returns a JSON encoded list of valid code signing certificate thumbprints for CA installers.
        /// </summary>
        Task<string> GetValidCertificatesAsync(string thumbprint);
    }
}
