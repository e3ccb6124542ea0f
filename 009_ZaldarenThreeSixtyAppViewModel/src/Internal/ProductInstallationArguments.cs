/*
 * Chooses how visibly a product's installer runs by asking the installation conditions in a fixed
 * order, and gives install and uninstall the same answer.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal {
	using Zaldaren.ThreeSixty.Common.Deployment;
	using Zaldaren.ThreeSixty.Model;
	internal sealed class ProductInstallationArguments : IProductInstallationArguments {
		
		private readonly IProductInstallationConditions productInstallationConditions;
		
		public ProductInstallationArguments(IProductInstallationConditions productInstallationConditions) { this.productInstallationConditions = productInstallationConditions; }
		
		public ProductInstallMode GetInstallArguments(IProduct product) => GetArguments(product);
		
		public ProductInstallMode GetUninstallArguments(IProduct product) => GetArguments(product);
		
		/// <summary>
		/// Interactive wins over passive, so a product meeting both conditions gets Interactive and
		/// one meeting neither falls through to Silent.
		/// </summary>
		private ProductInstallMode GetArguments(IProduct product) {
			if(productInstallationConditions.RequiresInteractiveInstall(product)) { return ProductInstallMode.Interactive; }
			if(productInstallationConditions.RequiresPassiveInstall(product)) { return ProductInstallMode.Passive; }
			return ProductInstallMode.Silent;
		}
		
	}
}
