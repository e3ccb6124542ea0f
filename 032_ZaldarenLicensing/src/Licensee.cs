/*
 * Describes the running product for licensing, using its product information. The licensed name
 * comes from the product family, the version string joins a product prefix to the assembly's major
 * version number, and Description always throws InvalidOperationException.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Model.Licensing;
using System;

namespace Zaldaren.Licensing;

/// <summary>
///   <see cref="ILicensee" />.
/// </summary>
public sealed class Licensee : ILicensee
{
    private readonly IProductInformation productInformation;

    /// <inheritdoc />
    public string LicensedName => LicensedProducts.GetLicensedName(productInformation.Product.GetProductFamily());

    /// <inheritdoc />
    public string Name => this.productInformation.ProductName;

    /// <inheritdoc />
    public string Description => throw new InvalidOperationException();

    /// <inheritdoc />
    public string Version => $"{LicensePrefixes.GetProductPrefix(productInformation.Product)}{productInformation.AssemblyVersion.Major}";

    public Licensee(IProductInformation productInformation)
    {
        this.productInformation = productInformation!;
    }
}
