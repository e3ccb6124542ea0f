using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Zaldaren;

namespace ElbeLia.AssetLibrary.Internal;

/// <summary>
/// Provides support for subscribing to collection changed events.
/// </summary>
/// <typeparam name="T"></typeparam>
internal sealed class ObservableCollectionSubscriber<T> : DisposableBase
{
    /// <summary>
    /// Snapshot of the collection as of the last notification; diffing against it is what turns a
    /// change event into added and removed lists.
    /// </summary>
    private HashSet<T> items;
    private ICollection<T> collection;

    /// <summary>
    /// Subscribe to the collections current items.
    /// </summary>
    public event EventHandler<IList<T>> Subscribe;

    /// <summary>
    /// Unsubscribe form the collections current items that were removed or replaced.
    /// </summary>
    public event EventHandler<IList<T>> Unsubscribe;

    /// <summary>
    /// Gets or sets the <see cref="ICollection{T}" /> to subscribe to.
    /// </summary>
    /// <value>The collection.</value>
    public ICollection<T> Collection
    {
        get => collection;
        set
        {
            if (collection != value)
            {
                if (collection != null)
                {
                    if (collection is INotifyCollectionChanged oldCollection)
                    {
                        oldCollection.CollectionChanged -= CollectionOnCollectionChanged;
                    }

                    // Unsubscribe runs before the field is reassigned, so handlers still see every
                    // item of the outgoing collection; a copy is passed so clearing the set cannot
                    // affect them.
                    Unsubscribe?.Invoke(this, items.ToList());
                    items = null;
                }

                collection = value;
                if (collection is not null)
                {
                    // Duplicates in the collection collapse to one entry here, so an item held
                    // twice is reported once and only after its last copy leaves.
                    items = new HashSet<T>(collection);
                    // A plain ICollection without change notification is still reported once here,
                    // but later edits to it go unseen.
                    Subscribe?.Invoke(this, items.ToList());

                    if (collection is INotifyCollectionChanged newCollection)
                    {
                        newCollection.CollectionChanged += CollectionOnCollectionChanged;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableCollectionSubscriber{T}" /> class.
    /// </summary>
    public ObservableCollectionSubscriber()
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableCollectionSubscriber{T}" /> class.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <exception cref="System.ArgumentNullException">collection</exception>
    public ObservableCollectionSubscriber(ICollection<T> collection)
    {
        Collection = collection ?? throw new ArgumentNullException(nameof(collection));

        // The setter has already raised Subscribe for any existing items, which this constructor
        // has no handlers for yet; a non-empty collection would have its items silently missed, so
        // it is refused.
        if (Collection.Count > 0)
            throw new ArgumentOutOfRangeException("Collection must be empty to be used in the constructor");
    }

    private void CollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The event arguments are ignored and the whole collection is diffed instead, so a Reset
        // or Move reports only real membership changes. Each notification costs time in proportion
        // to the collection size.
        var missingItems = collection.Except(items).ToList();
        if (missingItems.Count > 0)
        {
            Subscribe?.Invoke(this, missingItems);
        }

        // Added items are reported before removed ones; a Replace yields a Subscribe for the new
        // item and then an Unsubscribe for the old one.
        var removedItems = items.Except(collection).ToList();
        if (removedItems.Count > 0)
        {
            Unsubscribe?.Invoke(this, removedItems);
        }

        items = new HashSet<T>(collection);
    }

    /// <summary>
    /// Disposes all managed resources.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        // Setting the collection to null unhooks the change handler and raises Unsubscribe for
        // every tracked item.
        Collection = null;
    }

    /// <summary>
    /// Disposes all un-managed resources.
    /// </summary>
    protected override void DisposeUnmanagedResources()
    { }
}
