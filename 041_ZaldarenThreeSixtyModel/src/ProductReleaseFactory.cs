/*
 * Builds a ProductRelease from a product and one metadata entry's version, publish time and
 * release-notes text.
 */
namespace Zaldaren.ThreeSixty.Model;

public sealed class ProductReleaseFactory : IProductReleaseFactory
{
    public IProductRelease Create(IProduct product, IProductMeta productMeta)
    {
        return new ProductRelease(product, productMeta.Version, productMeta.PublishedAt, productMeta.ReleaseNotesUri);
    }
}
