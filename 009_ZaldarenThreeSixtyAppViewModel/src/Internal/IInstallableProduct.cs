/*
 * ProductOperation names the operations, with None as the default zero value; IInstallableProduct
 * adds install with or without a Version, uninstall, an integer progress event and
 * FailedOperation.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    enum ProductOperation
    {
        None,
        Download,
        Install,
        Uninstall
    }

    interface IInstallableProduct : IProduct
    {
        event EventHandler<EventArgs<int>> Progressed;
        ProductOperation FailedOperation { get; }

        Task InstallAsync();
        Task InstallAsync(Version version);
        Task UninstallAsync();
    }
}
