using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;
using ProductFamily = Zaldaren.Model.ProductFamily;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The desktop app itself as a product: of the product list's desktop-app products, the one with
/// the latest available version. Each member reads that product as it is now, so the row follows
/// the list when products are added or removed. Its rollout delay is kept under its own settings key.
/// </summary>
internal sealed class LatestDesktopProduct : ILatestDesktopProduct
{
    private const string DelayedRolloutKeyName = "DesktopAppDelayedRollout";

    private readonly IProducts products;
    private readonly IDelayedRolloutService delayedRolloutService;

    public LatestDesktopProduct(IProducts products, IDelayedRolloutService delayedRolloutService)
    {
        this.products = products;
        this.delayedRolloutService = delayedRolloutService;
    }

    private IInstallableProduct? Find() => products
        .Where(product => product.Family == ProductFamily.DesktopApp)
        .OrderByDescending(product => product.LatestAvailableVersion)
        .FirstOrDefault();

    private IInstallableProduct Product => Find() ?? throw new InvalidOperationException("The product list holds no desktop app.");

    public event EventHandler<EventArgs<int>> Progressed
    {
        add => Product.Progressed += value;
        remove => Product.Progressed -= value;
    }

    public ProductFamily Family => ProductFamily.DesktopApp;
    public ProductChannel Channel => Product.Channel;
    public string Name => Product.Name;

    public ProductState State
    {
        get => Find()?.State ?? ProductState.NotInstalled;
        set => Product.State = value;
    }

    public Guid UpgradeCode => Product.UpgradeCode;
    public Version InstalledVersion => Product.InstalledVersion;
    public Version LatestAvailableVersion => Product.LatestAvailableVersion;
    public ProductOperation FailedOperation => Product.FailedOperation;

    public IEnumerable<IProductRelease> AllVersions() => Product.AllVersions();
    public Task InstallAsync() => Product.InstallAsync();
    public Task InstallAsync(Version version) => Product.InstallAsync(version);
    public Task UninstallAsync() => Product.UninstallAsync();

    public RolloutDelay CalculateRolloutDelay() => delayedRolloutService.CalculateRolloutDelay(Product, DelayedRolloutKeyName);

    public bool Equals(IProduct other) => other != null && Find()?.Equals(other) == true;
    public int CompareTo(IProduct other) => Product.CompareTo(other);
}
