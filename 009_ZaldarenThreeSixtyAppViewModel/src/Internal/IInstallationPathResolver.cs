using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Resolves installer and uninstaller paths of products.
    /// </summary>
    internal interface IInstallationPathResolver
    {
        /// <summary>
        /// Gets installation file (msi) path of <paramref name="product"/> <paramref name="version"/> 
        /// downloaded by 360 client.
        /// </summary>
        /// <param name="product">The product installation file (msi) path the file is required.</param>
        /// <param name="version">The version the installation file is required.</param>
        string GetInstallerPath(IProduct product, Version version);
        /// <summary>
        /// Overload that takes the version from the product meta.
        /// </summary>
        string GetInstallerPath(IProductMeta product);
        string GetUninstallerPath(IProduct product);
        /// <summary>
        /// Lets an uninstaller be found from an upgrade code and family alone.
        /// </summary>
        string GetUninstallerPath(Guid upgradeCode, ProductFamily family);
    }
}
