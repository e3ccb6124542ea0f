/*
 * Bundles a product library with a localizer, and counts as valid only when the library holds at
 * least one meta and the localizer reports itself valid.
 */
using Zaldaren.ThreeSixty.Model;
using System.Linq;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ProductFactory : IProductFactory
    {
        private readonly IProductLibrary productLibrary;
        private readonly ILocalizer localizer;

        public IProductLibrary Library => productLibrary;

        /// <summary>
        /// The generic package-factory interface gets the same product library through this
        /// explicit implementation.
        /// </summary>
        IPackageLibrary<IProductMeta> IPackageFactory<IProductMeta>.Library => Library;

        public ILocalizer Localizer => localizer;

        public bool IsValid => Library.Metas.Any() && Localizer.IsValid;

        public ProductFactory(IProductLibrary productLibrary, ILocalizer localizer)
        {
            this.productLibrary = productLibrary;
            this.localizer = localizer;
        }
    }
}
