using System.Diagnostics;
using System.Runtime.InteropServices;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren
{
    /// <summary>
    /// Starts an installed product's program through the shell by its app path name
    /// (<see cref="ProductExtensions.GetAppPath"/>); false when nothing could start it.
    /// </summary>
    internal sealed class ProductLauncher : IProductLauncher
    {
        public bool Launch(Product product, string productChannel = "", Architecture launchArchitecture = Architecture.X86)
        {
            var appPath = product.GetAppPath(productChannel, launchArchitecture, BuildConfiguration.IsDeveloper, Debugger.IsAttached);
            return CommonUtils.OpenLink(appPath);
        }
    }
}
