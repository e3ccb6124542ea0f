/*
 * Wraps a product factory for remoting. The constructor builds a ProductLibrary and a Localizer
 * wrapper once. All three Library views return that same ProductLibrary, and Dispose releases only
 * that library.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.ThreeSixty.Model;
using IProductFactory = Zaldaren.ThreeSixty.Remoting.Model.IProductFactory;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class ProductFactory : MarshalByRefObject, IProductFactory
    {
        private readonly ThreeSixty.Model.IProductFactory productFactory;
        private readonly ProductLibrary productLibrary;
        private readonly ILocalizer localizer;

        public Remoting.Model.IProductLibrary Library => productLibrary;
        /// <summary>
        /// The explicit interface views return the same wrapper, so a caller gets one library
        /// object whichever interface it uses.
        /// </summary>
        IPackageLibrary<IProductMeta> IPackageFactory<IProductMeta>.Library => Library;
        ThreeSixty.Model.IProductLibrary ThreeSixty.Model.IProductFactory.Library => Library;
        public ILocalizer Localizer => localizer;

        /// <summary>
        /// The cast picks the IsValid of IPackageFactory&lt;IProductMeta&gt; from the inner
        /// factory.
        /// </summary>
        public bool IsValid => ((IPackageFactory<IProductMeta>)productFactory).IsValid;

        public ProductFactory(ThreeSixty.Model.IProductFactory productFactory, IClientInfo clientInfo)
        {
            this.productFactory = productFactory;
            productLibrary = new ProductLibrary(productFactory.Library, clientInfo);
            localizer = new Localizer(((IPackageFactory<IProductMeta>)productFactory).Localizer);
        }

        public void Dispose()
        {
            productLibrary.Dispose();
        }

    }
}
