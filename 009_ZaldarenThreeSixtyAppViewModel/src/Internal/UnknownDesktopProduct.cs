/*
 * Represents a desktop product of the Landara family on the Unknown channel. It reports itself as
 * not installed, with 0.0 versions, no releases and zero progress. Installing, uninstalling and
 * setting State all throw NotSupportedException.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Model;
using Zaldaren.Wpf;
using EventArgs = System.EventArgs;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class UnknownDesktopProduct : IInstallableProduct
{
    public event EventHandler<EventArgs> StateOrFailedOperationChanged;

    public event EventHandler<Model.EventArgs<int>> Progressed;

    public event EventHandler<Model.EventArgs<ProductOperationResult>> Completed;

    public ProductFamily Family { get; } = ProductFamily.Landara;
    public ProductChannel Channel { get; } = ProductChannel.Unknown;
    public string Name => Wpf.Properties.Resources.Landara;
    public ProductState State { get => ProductState.NotInstalled; set => throw new NotSupportedException(); }
    public Guid UpgradeCode => Guid.Empty;
    public ProductOperation FailedOperation => ProductOperation.NoOperation;
    public Version InstalledVersion => new Version();
    public Version LatestAvailableVersion => new Version();
    public Version AvailableVersion => new Version();
    public int ProgressPercent => 0;

    public IEnumerable<IProductRelease> AllVersions() => Enumerable.Empty<IProductRelease>();

    public Task InstallAsync()
    {
        throw new NotSupportedException("Cannot install Unknown Desktop Product");
    }

    public Task InstallAsync(Version version)
    {
        throw new NotSupportedException("Cannot install Unknown Desktop Product");
    }

    public Task UninstallAsync()
    {
        throw new NotSupportedException("Cannot uninstall Unknown Desktop Product");
    }

    /// <summary>
    /// Any two instances of this type are equal, whatever their reference.
    /// </summary>
    public bool Equals(IProduct other)
    {
        return other is UnknownDesktopProduct;
    }

    public int CompareTo(IProduct other)
    {
        if(other is UnknownDesktopProduct)
        {
            return 0;
        }

        // For any other product the comparison is handed to that product and the sign flipped, so
        // ordering follows that product's own rule. For example, if it returns 1 when compared
        // with this item, this method returns -1.
        return other.CompareTo(this) * -1;
    }
}
