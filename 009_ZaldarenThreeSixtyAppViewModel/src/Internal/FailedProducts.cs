/*
 * Tracks which installable products have a failed operation and the last failed result for each
 * product, driven by dispatcher messages. A ProductUpdated message rebuilds the failed list from
 * each product's FailedOperation. A ProductOperationCompleted message first records or clears that
 * product's result and then rebuilds. Updated is raised after every rebuild, and the recorded
 * results support the reboot check and retries.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationDispatcher;
using Common.Deployment;
using static Common.Deployment.ProductMessages;
using Design.Deployment;
using Model.InstallerService;
using IProduct = Model.IProduct;

sealed class FailedProducts : IFailedProducts
{
    readonly Dictionary<IProduct, ProductOperationResult> lastInstallErrors = new Dictionary<IProduct, ProductOperationResult>();
    readonly IProducts products;
    IEnumerable<IInstallableProduct> failedProducts;

    public FailedProducts(IProducts products, IMessageDispatcher messageDispatcher)
    {
        this.products = products;
        // A starting snapshot, so enumeration works before any message arrives.
        failedProducts = new List<IInstallableProduct>(products.Where(product => product.FailedOperation != ProductOperation.None));

        messageDispatcher.GetObservable<ProductUpdated>().Subscribe(_ => UpdateFailedProducts());
        messageDispatcher.GetObservable<ProductOperationCompleted>().Subscribe(message => ProductCompleted(message.ProductOperationResult));
    }

    public ProductOperationResult LastFailure(IProduct product)
    {
        return lastInstallErrors.TryGetValue(product, out var productOperationResult)
            ? productOperationResult
            : null;
    }

    /// <summary>
    /// 0x8007015E is the HRESULT form of ERROR_FAIL_NOACTION_REBOOT, listed in
    /// ErrorMessageProvider.
    /// </summary>
    public bool RebootRequired => lastInstallErrors.Values.Any(error => ((error.Exception as InstallException)?.ErrorCode == 0x8007015E));

    public Task RetryAsync()
    {
        // Retries all recorded failures together and completes when every retry does; with none
        // recorded, the task completes at once.
        return Task.WhenAll(lastInstallErrors.Values.Select(error => error.RetryAsync()));
    }

    public IEnumerator<IInstallableProduct> GetEnumerator()
    {
        // Each caller gets its own copy of the list.
        return failedProducts.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public event EventHandler Updated;

    void ProductCompleted(ProductOperationResult productOperationResult)
    {
        if (productOperationResult.IsFailure) {
            // A new failure replaces the product's earlier one; a success clears the entry, and
            // clearing an absent entry does nothing.
            lastInstallErrors[productOperationResult.Product] = productOperationResult;
        }
        else {
            lastInstallErrors.Remove(productOperationResult.Product);
        }
        UpdateFailedProducts();
    }

    void UpdateFailedProducts()
    {
        // Rebuilt from the products' own FailedOperation, not from lastInstallErrors, so the two
        // can disagree.
        failedProducts = products
            .Where(product => product.FailedOperation != ProductOperation.None)
            .ToList();
        NotifyUpdated();
    }

    void NotifyUpdated()
    {
        Updated?.Invoke(this, EventArgs.Empty);
    }
}
