namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Settings for controlling of product updates.
    /// </summary>
    public interface IProductUpdateSettings
    {
        /// <summary>
        /// Disables automatic updates for a specific product and version.
        /// </summary>
        /// <param name="product">The product</param>
        /// <param name="version">The product version to freeze updates for</param>
        void Freeze(IProduct product, System.Version version);

        /// <summary>
        /// Removes a schedule freeze for a product from the persistence.
        /// </summary>
        /// <param name="product">The product</param>
        void Thaw(IProduct product);

        /// <summary>
        /// Returns true if automatic updates for a specific version of a product are disabled.
        /// </summary>
        /// <param name="product">The product</param>
        /// <param name="version">The product version to freeze updates for</param>
        bool IsFrozen(IProduct product, System.Version version);

        /// <summary>
        /// Returns true if automatic updates for a specific version of a product are disabled.
        /// </summary>
        /// <param name="version">The product version to freeze updates for</param>
        bool IsFrozen(Zaldaren.Model.ProductFamily family, ProductChannel channel, System.Version version);
    }
}
