/*
 * Wraps a product's InstallAsync as an asynchronous command, so executing the command installs
 * that product.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class UpdateProductCommand : AsyncCommand
    {
        public UpdateProductCommand(IInstallableProduct product) : base(product.InstallAsync)
        {
        }
    }
}
