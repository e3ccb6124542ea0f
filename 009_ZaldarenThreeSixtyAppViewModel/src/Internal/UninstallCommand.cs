/*
 * An async command whose action is the given product's UninstallAsync method.
 */
using Zaldaren.Wpf;
using Zaldaren.ThreeSixty.Common.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class UninstallCommand : AsyncCommand
{
    public UninstallCommand(IInstallableProduct product) : base(product.UninstallAsync)
    {
    }
}
