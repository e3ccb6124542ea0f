namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a package
    /// </summary>
    public interface IPackage : IApiAsset
    {
        /// <summary>
        /// Gets the file size in bytes
        /// </summary>
        /// <returns>The file size</returns>
        ulong FileSizeBytes { get; }
    }
}
