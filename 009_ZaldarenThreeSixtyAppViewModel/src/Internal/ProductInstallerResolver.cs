/*
 * Picks the installer for a product family: the desktop installer for ThreeSixtyDesktop and the
 * general installer for every other value, including ones the enum does not name.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal {
	using Zaldaren.Model;
	internal sealed class ProductInstallerResolver : IProductInstallerResolver {
		
		private readonly IProductInstaller productInstaller;
		
		private readonly IThreeSixtyDesktopProductInstaller threeSixtyDesktopProductInstaller;
		
		public ProductInstallerResolver(IProductInstaller productInstaller, IThreeSixtyDesktopProductInstaller threeSixtyDesktopProductInstaller) {
			this.productInstaller = productInstaller;
			this.threeSixtyDesktopProductInstaller = threeSixtyDesktopProductInstaller;
		}
		
		/// <summary>
		/// Both installers are fixed at construction, so every call returns one of the same two
		/// instances.
		/// </summary>
		public IProductInstaller Resolve(ProductFamily productFamily) {
			switch(productFamily) {
			case ProductFamily.ThreeSixtyDesktop:
				return threeSixtyDesktopProductInstaller;
			default:
				return productInstaller;
			}
		}
	}
}
