/*
 * Immutable record pairing a product with the download type and version to fetch; all three values
 * are set once in the constructor and never change.
 */
using System;
using JetBrains.Annotations;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
	using Zaldaren.ThreeSixty.Model;

	public sealed class ProductDownload
	{
		public ProductDownload([NotNull] IProduct product, AssetDownloadType type, [NotNull] Version version)
		{
			this.Product = product;
			this.Type = type;
			this.Version = version;
		}

		[NotNull]
		public IProduct Product { get; }

		public AssetDownloadType Type { get; }

		public Version Version { get; }
	}
}
