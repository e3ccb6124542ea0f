namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Represents a service responsible for creating release instances based on a local product instance
/// and information returned from the remote metadata source.
/// </summary>
public interface IProductReleaseFactory
{
    /// <summary>
    /// Creates a new product release using the product instance to determine if the product has been installed on this
    /// machine or is available in the underlying asset cache - and combines that information with the provided release
    /// meta data. 
    /// </summary>
    IProductRelease Create(IProduct product, IProductMeta productMeta);
}
