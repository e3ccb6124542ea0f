/*
 * Immutable value pairing a product with the kind of asset being downloaded and its version, all
 * set only in the constructor.
 */
using System;

using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ProductDownload
    {
        public IProduct Product { get; }

        public AssetDownloadType Type { get; }

        public Version Version { get; }

        public ProductDownload(IProduct product, AssetDownloadType type, Version version)
        {
            this.Product = product;
            this.Type = type;
            this.Version = version;
        }
    }
}
