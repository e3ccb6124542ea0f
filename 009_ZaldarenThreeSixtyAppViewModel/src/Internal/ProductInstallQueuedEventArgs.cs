/*
 * Immutable pair of a product and the install operation queued for it. ToString prints both inside
 * braces after the type name.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
	internal sealed class ProductInstallQueuedEventArgs
	{
		public IProduct Product { get; }

		public ProductInstallOperation Operation { get; }

		public ProductInstallQueuedEventArgs(IProduct product, ProductInstallOperation operation)
		{
			Product = product;
			Operation = operation;
		}

		public override string ToString()
		{
			return $"{nameof(ProductInstallQueuedEventArgs)} {{{Product} {Operation}}}";
		}
	}
}
