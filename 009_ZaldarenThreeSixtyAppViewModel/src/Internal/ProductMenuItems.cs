using System;
using System.Reactive.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// A product row's menu, chosen from the product's state and rebuilt on each ProductUpdated
/// message for it: cancel while a download runs; else update when one is offered, what's new,
/// about, other versions, and uninstall when the product is installed.
/// </summary>
internal sealed class ProductMenuItems : MenuItems, IProductMenuItems
{
    private readonly IProduct product;
    private readonly Design.ViewModel.IProductItemMenu productItemMenu;
    private readonly IDisposable productUpdatedSubscription;
    private readonly object updateLock = new object();

    public ProductMenuItems(IProduct product, Design.ViewModel.IProductItemMenu productItemMenu, IDispatcher dispatcher, IMessageDispatcher messageDispatcher)
        : base(dispatcher)
    {
        this.product = product;
        this.productItemMenu = productItemMenu;
        Update();
        productUpdatedSubscription = messageDispatcher.GetObservable<ProductUpdated>()
            .Where(message => product.Equals(message.Product))
            .Subscribe((ProductUpdated _) => Update());
    }

    public void Dispose() => productUpdatedSubscription.Dispose();

    private void Update()
    {
        lock (updateLock)
        {
            ItemsCollection.Clear();
            if (product.State == ProductState.Downloading || product.State == ProductState.DownloadQueued || product.State == ProductState.WaitingToDownload)
            {
                ItemsCollection.Add(productItemMenu.CancelDownload);
                return;
            }

            if (product.State == ProductState.UpdateAvailable)
            {
                ItemsCollection.Add(productItemMenu.Update);
            }

            ItemsCollection.Add(productItemMenu.WhatsNew);
            ItemsCollection.Add(productItemMenu.About);
            ItemsCollection.Add(productItemMenu.Separator);
            ItemsCollection.Add(productItemMenu.OtherVersions);
            if (product.InstalledVersion != null)
            {
                ItemsCollection.Add(productItemMenu.Uninstall);
            }
        }
    }
}
