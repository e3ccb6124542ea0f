/*
 * Keeps a sorted list of product items that mirrors a product collection, skipping
 * PowerPoint-family products. Every change from the collection removes and disposes the matching
 * items, creates new ones through the factory, re-sorts, and raises a single Reset notification. A
 * static lock is shared with WPF collection synchronization, so bound views and updates do not
 * touch the list at the same time.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Data;

sealed class DesktopProductItems : IDesktopProductItems
{
    static readonly object CollectionSynchronizationLock = new object();
    readonly IProductItemFactory productItemFactory;
    readonly List<IEquatableProductItem> items;

    public DesktopProductItems(
        Design.Deployment.IProducts products,
        IProductItemFactory productItemFactory)
    {
        this.productItemFactory = productItemFactory;
        items = new List<IEquatableProductItem>();
        // The first fill treats every current product as added and none as removed.
        UpdateProducts(products, Enumerable.Empty<Model.IProduct>());
        products.Updated += (_, args) => UpdateProducts(args.Value.Added, args.Value.Removed);
        // Registers the same lock that UpdateProducts takes, so WPF takes it too while reading
        // this collection.
        BindingOperations.EnableCollectionSynchronization(this, CollectionSynchronizationLock);
    }

    void UpdateProducts(
        IEnumerable<Model.IProduct> addedProducts,
        IEnumerable<Model.IProduct> removedProducts)
    {
        lock (CollectionSynchronizationLock) {
            UpdateCore(addedProducts, removedProducts);
        }
    }

    void UpdateCore(
        IEnumerable<Model.IProduct> addedProducts,
        IEnumerable<Model.IProduct> removedProducts)
    {
        // Both sides are filtered, so PowerPoint-family products never enter the list and their
        // removals are ignored.
        var products = addedProducts.Where(product => product.Family != Zaldaren.Model.ProductFamily.PowerPoint).ToArray();
        var removedProductsArray = removedProducts.Where(product => product.Family != Zaldaren.Model.ProductFamily.PowerPoint)
            .ToArray();
        // Matches by the item's Equals against the product. The ToArray snapshot lets items be
        // removed without changing the list being enumerated.
        foreach (var item in items.Where(item => removedProductsArray.Any(item.Equals)).ToArray()) {
            item.Dispose();
            items.Remove(item);
        }

        items.AddRange(products.Select(productItemFactory.Create));
        // Sorting uses the items' CompareTo. Nothing is raised when a change adds or removes no
        // eligible product.
        if (products.Any() || removedProductsArray.Any()) {
            items.Sort();
            NotifyCollectionChanged();
        }
    }

    void NotifyCollectionChanged()
    {
        CollectionChanged?.Invoke(this,
            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public IEnumerator<IDesktopProductItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
