namespace Zaldaren.Model.Licensing;

/// <summary>
///   The prefix that a product's licence version starts with.
/// </summary>
public static class LicensePrefixes
{
    public static string GetProductPrefix(Product product)
    {
        return product.ToString();
    }
}
