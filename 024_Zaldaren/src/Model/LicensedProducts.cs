using System;

namespace Zaldaren.Model;

/// <summary>
///   The products that carry their own licence, one for each licensed product family.
/// </summary>
public static class LicensedProducts
{
    private static readonly Product[] Products = [Product.Studio, Product.Storyline, Product.Peek, Product.Replay];

    /// <summary>
    ///   The licensed name of a product family; a family without a licensed product throws.
    /// </summary>
    public static string GetLicensedName(ProductFamily productFamily)
    {
        foreach (var product in Products)
        {
            if (product.GetProductFamily() == productFamily) return product.ToString();
        }

        throw new ArgumentOutOfRangeException(nameof(productFamily), productFamily, null);
    }

    /// <summary>
    ///   The product with the given licensed name (case ignored); an unknown name throws.
    /// </summary>
    public static Product GetProduct(string licensedName)
    {
        foreach (var product in Products)
        {
            if (string.Equals(product.ToString(), licensedName, StringComparison.OrdinalIgnoreCase)) return product;
        }

        throw new ArgumentOutOfRangeException(nameof(licensedName), licensedName, null);
    }
}
