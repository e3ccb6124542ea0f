namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Represents a factory for products
    /// </summary>
    public interface IProductFactory : IPackageFactory<IProductMeta>
    {
        /// <summary>
        /// Gets the product library
        /// </summary>
        /// <value>The product library</value>
        new IProductLibrary Library { get; }
    }
}
