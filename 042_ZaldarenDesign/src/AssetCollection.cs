/*
 * Keeps an ordered, lock-guarded set of assets with a GUID lookup, and publishes immutable
 * snapshots that readers and enumerators use without locking. Add and Remove change the list and
 * indexes under the lock, then set each asset's owning collection and owner assets outside it. An
 * asset added here is first taken out of any other collection or owner it was in. Changes made
 * while the update monitor is entered are batched into one assets-changed message, sent when the
 * last holder leaves. XML reading only parses the assets and keeps them pending; OnDeserialization
 * swaps them in and notifies them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

internal class AssetCollection : DisposableBase, IEnumerable<IAsset>, IDeserializationCallback, IXSerializable, IXElementCreator
{
    private static readonly IReadOnlyList<IAsset> EmptySnapshot = Array.Empty<IAsset>();

    private readonly object sync = new();

    // Canonical list and O(1) lookups. Snapshot-publish in AsReadOnly.
    private readonly List<IAsset> assets = new();
    /// <summary>
    /// Maps each GUID to every member that has it, in the same relative order as the assets list,
    /// so FindAssetByGuid returns the earliest-listed one.
    /// </summary>
    private readonly Dictionary<Guid, List<IAsset>> assetsByGuid = new();
    /// <summary>
    /// Records the GUID each member was indexed under. It is also the membership test, and it lets
    /// a member be found in its old bucket after its GUID changes.
    /// </summary>
    private readonly Dictionary<IAsset, Guid> indexedGuids = new();

    /// <summary>
    /// Created lazily by UpdateMonitor. Holds the nesting count and the pre-change membership used
    /// to compute the batched change message.
    /// </summary>
    private SimpleMonitor monitor;
    private object owner;

    private IDisposable consumersAddedSubscription;
    private IDisposable consumersRemovedSubscription;

    /// <summary>
    /// Set to 1 only while CreateAssetPersistenceCalculator is building and registering a
    /// calculator. A call that finds it set gets no calculator.
    /// </summary>
    private int inFlight;

    /// <summary>
    /// Null means the cached snapshot is stale. Every writer sets it to null under the lock, and
    /// AsReadOnly rebuilds it on the next read.
    /// </summary>
    private IReadOnlyList<IAsset> published;
    /// <summary>
    /// Assets parsed by ReadXElement that wait for OnDeserialization to replace the current
    /// contents.
    /// </summary>
    private List<IAsset> serializedAssets;

    private SimpleMonitor UpdateMonitor
    {
        get
        {
            if (monitor is null)
            {
                // If two threads race, only the first instance is stored, and every caller returns
                // that stored instance.
                Interlocked.CompareExchange(ref monitor, new SimpleMonitor(this), null);
            }

            return monitor;
        }
    }

    /// <summary>
    /// The collection starts empty. The owner is stored but not pushed to assets until the Owner
    /// setter or a later Add runs.
    /// </summary>
    public AssetCollection(object owner)
    {
        this.owner = owner;
        SubscribeToConsumerMessages();
    }

    /// <summary>Shadow copy constructor.</summary>
    public AssetCollection(AssetCollection other, CopyOptions copyOptions)
    {
        // Cloning happens only with SmartCopy set and ChangeIdAndReferences clear. With other
        // options the new collection stays empty, has no owner and does not subscribe to consumer
        // messages.
        if (copyOptions.HasFlag(CopyOptions.SmartCopy) &&
            !copyOptions.HasFlag(CopyOptions.ChangeIdAndReferences))
        {
            foreach (var asset in other.AsReadOnly())
            {
                AddDeserializedAsset(ObjectCloner.CloneMember(asset, copyOptions));
            }

            // The clones have no owner yet, so their owner assets are cleared. Their owning
            // collection stays this one, as set by AddDeserializedAsset.
            SetAssetsInternal(assets: null);

            foreach (var asset in AsReadOnly())
            {
                asset.NotifyOwnerChanged(OwnerChangeReason.Deserialize);
            }

            SubscribeToConsumerMessages();
        }
    }

    public AssetCollection(XElement xelement, IXContext context)
    {
        ReadXElement(xelement, context);
        SubscribeToConsumerMessages();
    }

    public object Owner
    {
        get => owner;
        set
        {
            owner = value;

            // An owner that is not IAssets pushes null to every member.
            SetAssetsInternal(value as IAssets);
        }
    }

    public int Count
    {
        get
        {
            lock (sync)
            {
                return assets.Count;
            }
        }
    }

    internal bool Fixup { get; set; }

    protected override void DisposeManagedResources()
    {
        consumersAddedSubscription?.Dispose();
        consumersAddedSubscription = null;

        consumersRemovedSubscription?.Dispose();
        consumersRemovedSubscription = null;

        IReadOnlyList<IAsset> snapshot;
        lock (sync)
        {
            // The copy lets assets be released and disposed outside the lock, so their callbacks
            // cannot run while the lock is held.
            snapshot = [.. assets];

            foreach (var asset in assets)
            {
                asset.GuidChanged -= OnAssetGuidChanged;
            }

            assets.Clear();
            assetsByGuid.Clear();
            indexedGuids.Clear();

            // Publishing the shared empty snapshot instead of null lets later reads return it
            // without rebuilding.
            Volatile.Write(ref published, EmptySnapshot);
        }

        // Members are released in reverse of their insertion order, each cleared of its owning
        // collection and owner assets before it is disposed.
        for (var i = snapshot.Count - 1; i >= 0; i--)
        {
            var asset = snapshot[i];
            SetOwningCollectionInternal(asset, null);
            SetAssetsInternal(asset, null);
            asset.Dispose();
        }
    }

    protected override void DisposeUnmanagedResources()
    {
    }

    public void Add(IAsset asset)
    {
        ArgumentNullException.ThrowIfNull(asset);

        lock (sync)
        {
            if (indexedGuids.ContainsKey(asset))
            {
                return;
            }
        }

        using var _ = UpdateMonitor.Enter();

        // The previous owners are read before the asset is indexed, so they can be detached
        // afterwards.
        var oldCollection = GetOwningCollection(asset);
        var oldAssets = asset.Assets;

        lock (sync)
        {
            if (indexedGuids.ContainsKey(asset))
            {
                return;
            }

            assets.Add(asset);
            asset.GuidChanged += OnAssetGuidChanged;
            indexedGuids.Add(asset, asset.Guid);
            AppendToGuidIndexFromLock(asset.Guid, asset);

            Volatile.Write(ref published, null);
        }

        // An asset moving from another collection is removed there. Otherwise it is removed from a
        // different owner assets object that still holds it. Leaving both would give the asset two
        // owners.
        if (oldCollection is not null && oldCollection != this)
        {
            oldCollection.Remove(asset);
        }
        else if (oldAssets is not null && oldAssets != owner)
        {
            oldAssets.Remove(asset);
        }

        SetOwningCollectionInternal(asset, this);
        asset.NotifyAdded();

        // This runs after NotifyAdded, so handlers see the asset in this collection before its
        // owner assets change.
        SetAssetsInternal(asset, owner as IAssets);
    }

    public bool Remove(IAsset asset)
    {
        if (asset is null)
        {
            return false;
        }

        lock (sync)
        {
            if (!indexedGuids.ContainsKey(asset))
            {
                return false;
            }
        }

        using var _ = UpdateMonitor.Enter();

        asset.NotifyOwnerChanging(OwnerChangeReason.Remove);

        lock (sync)
        {
            if (!indexedGuids.ContainsKey(asset))
            {
                return false;
            }

            assets.Remove(asset);
            asset.GuidChanged -= OnAssetGuidChanged;
            RemoveFromGuidIndexFromLock(asset);

            Volatile.Write(ref published, null);
        }

        // The owning collection is cleared only if it is still this one, so ownership set by
        // another collection is kept.
        if (GetOwningCollection(asset) == this)
        {
            SetOwningCollectionInternal(asset, null);
        }

        asset.NotifyRemoved();

        SetAssetsInternal(asset, assets: null);
        return true;
    }

    public IAsset FindAssetByGuid(Guid guid)
    {
        lock (sync)
        {
            // Buckets are never left empty, so index 0 exists whenever the GUID is found.
            return assetsByGuid.TryGetValue(guid, out var list) ? list[0] : null;
        }
    }

    /// <summary>
    /// Each disposal of the returned token leaves once. Nested calls send a single change message
    /// when the outermost one ends.
    /// </summary>
    public IDisposable SuspendNotifications()
    {
        return UpdateMonitor.Enter();
    }

    /// <summary>
    /// The fast path reads without locking. A thread that finds the snapshot stale builds it under
    /// the lock and checks again, so only one thread builds it. Each snapshot is an array copy, so
    /// it never changes after later edits.
    /// </summary>
    public IReadOnlyList<IAsset> AsReadOnly()
    {
        var snapshot = Volatile.Read(ref published);

        if (snapshot is not null)
        {
            return snapshot;
        }

        lock (sync)
        {
            snapshot = Volatile.Read(ref published);

            if (snapshot is null)
            {
                IReadOnlyList<IAsset> built = assets.Count == 0
                    ? EmptySnapshot
                    : Array.AsReadOnly(assets.ToArray());
                snapshot = built;
                Volatile.Write(ref published, snapshot);
            }

            return snapshot;
        }
    }

    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(name);

        foreach (var asset in GetListToPersist(writer))
        {
            element.Add(asset.CreateXElement(writer, null));
        }

        return element;
    }

    /// <summary>
    /// Children are parsed now but not added. They replace the contents only when OnDeserialization
    /// runs, which happens when the context raises Deserialized. With a null context the caller has
    /// to call it.
    /// </summary>
    public void ReadXElement(XElement xelement, IXContext context)
    {
        var parsed = new List<IAsset>();   
        foreach (var xchild in xelement.Elements())
        {
            parsed.Add(CreateChildItem(xchild, context));
        }

        lock (sync)
        {
            serializedAssets = parsed;
        }

        context?.Deserialized += (sender, _) => OnDeserialization(sender);
    }

    /// <summary>
    /// The contents are replaced entirely: current members are unhooked and lose their owning
    /// collection, and the pending list is added. If nothing is pending the collection ends up
    /// empty.
    /// </summary>
    public void OnDeserialization(object sender)
    {
        lock (sync)
        {
            var parsed = serializedAssets;
            serializedAssets = null;

            foreach (var asset in assets)
            {
                asset.GuidChanged -= OnAssetGuidChanged;
                SetOwningCollectionInternal(asset, null);
            }

            assets.Clear();
            assetsByGuid.Clear();
            indexedGuids.Clear();

            if (parsed is not null)
            {
                foreach (var asset in parsed)
                {
                    AddDeserializedAssetFromLock(asset);
                }
            }

            Volatile.Write(ref published, null);
        }

        // Assets are notified outside the lock, with the sender as the stream when it is one and a
        // generic context otherwise.
        var context = sender as IDeserializationStream
                      ?? new DeserializationContext(StreamingContextStates.Other);

        foreach (var asset in AsReadOnly())
        {
            asset.NotifyOwnerChanged(OwnerChangeReason.Deserialize);
            asset.OnDeserialization(context);
        }

        SetAssetsInternal(owner as IAssets);
    }

    public IEnumerator<IAsset> GetEnumerator()
    {
        return AsReadOnly().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Does nothing for a non-member or an unchanged GUID. Otherwise the asset leaves its old
    /// bucket and is inserted into the new one at its list position.
    /// </summary>
    internal void ReindexAssetGuid(IAsset asset)
    {
        lock (sync)
        {
            if (!indexedGuids.TryGetValue(asset, out var oldGuid))
            {
                return;
            }

            if (oldGuid == asset.Guid)
            {
                return;
            }

            RemoveFromGuidIndexFromLock(asset);
            indexedGuids.Add(asset, asset.Guid);
            InsertIntoGuidIndexFromLock(asset.Guid, asset);
        }
    }

    /// <summary>
    /// Fixup skips the in-use filter. Imported assets that are not hidden when unused are added
    /// back even if filtered out. The sort is stable, so non-media assets keep their order and come
    /// first, with media assets after them.
    /// </summary>
    protected virtual List<IAsset> GetListToPersist(IXWriter writer)
    {
        var assetsToPersist = AsReadOnly().ToList();

        if (!Fixup && assetsToPersist.Count > 0)
        {
            var calculator = CreateAssetPersistenceCalculator(writer);

            if (calculator is not null)
            {
                assetsToPersist = assetsToPersist.Where(calculator.AssetIsInUse).ToList();
            }
        }

        var importedAssets = this.Where(asset => asset.IsImported &&
                                                  !asset.IsHiddenIfNotUsed &&
                                                  assetsToPersist.Contains(asset) == false);

        foreach (var asset in importedAssets)
        {
            assetsToPersist.Add(asset);
        }

        return [.. assetsToPersist.OrderBy(asset => asset is IMediaAsset)];
    }

    private AssetPersistenceCalculator<IAsset> CreateAssetPersistenceCalculator(IXWriter writer)
    {
        if (ProjectProvider.Current == null)
        {
            return null;
        }

        // Returns null while another call is building a calculator. The caller then persists every
        // asset unfiltered.
        if (Interlocked.CompareExchange(ref inFlight, 1, 0) != 0)
        {
            return null;
        }

        try
        {
            var calculator = new AssetPersistenceCalculator<IAsset>(writer);

            ProjectProvider.Current.AddAssetReference(calculator);

            return calculator;
        }
        finally
        {
            // The flag covers only construction and registration; it is cleared before the
            // calculator is used.
            Interlocked.Exchange(ref inFlight, 0);
        }
    }

    /// <summary>
    /// Chooses the asset type from the element name. A "character" element becomes a plain Asset
    /// with no import date when the context reports the CharacterAsset saved feature. An unknown
    /// name throws, which aborts ReadXElement.
    /// </summary>
    private static IAsset CreateChildItem(XElement xelement, IXContext context)
    {
        return xelement.Name.LocalName switch
        {
            "media" => new Asset(xelement, context),
            "audio" => new AudioAsset(xelement, context),
            "video" => new VideoAsset(xelement, context),
            "character" when context.ContainsSavedFeature(ManifestFeatures.CharacterAsset) => new Asset(xelement, context)
            {
                DateImported = null
            },
            "character" => new CharacterAsset(xelement, context),
            "svgasset" => new VectorAsset(xelement, context),
            "object3d" => new Asset(xelement, context)
            {
                DateImported = null
            },
            _ => throw new NotImplementedException()
        };
    }

    private void AddDeserializedAsset(IAsset asset)
    {
        lock (sync)
        {
            AddDeserializedAssetFromLock(asset);
            Volatile.Write(ref published, null);
        }
    }

    // Caller must hold sync.
    private void AddDeserializedAssetFromLock(IAsset asset)
    {
        ArgumentNullException.ThrowIfNull(asset);

        // Already-indexed assets are skipped, so parsing the same instance twice does not
        // duplicate it.
        if (indexedGuids.ContainsKey(asset))
        {
            return;
        }

        assets.Add(asset);
        asset.GuidChanged += OnAssetGuidChanged;
        indexedGuids.Add(asset, asset.Guid);
        AppendToGuidIndexFromLock(asset.Guid, asset);
        SetOwningCollectionInternal(asset, this);
    }

    // Caller must hold sync.
    private void AppendToGuidIndexFromLock(Guid guid, IAsset asset)
    {
        // New members are always appended to the list, so appending to the bucket keeps the bucket
        // in list order.
        if (!assetsByGuid.TryGetValue(guid, out var bucket))
        {
            bucket = new List<IAsset>();
            assetsByGuid.Add(guid, bucket);
        }

        bucket.Add(asset);
    }

    // Insert `asset` into its assetsByGuid bucket at the index that preserves assets-list GUID-bucket order.
    // Caller must hold sync.
    private void InsertIntoGuidIndexFromLock(Guid guid, IAsset asset)
    {
        if (!assetsByGuid.TryGetValue(guid, out var bucket))
        {
            assetsByGuid.Add(guid, [asset]);
            return;
        }

        // The insert position is the number of same-GUID assets listed before this one. For
        // example, with the list [X(g1), Y(g2), Z(g1)] and Y changing to g1, one earlier match
        // gives position 1, and the bucket [X, Z] becomes [X, Y, Z].
        var assetIndex = assets.IndexOf(asset);
        var insertAt = 0;        
        for (var i = 0; i < assetIndex; i++)
        {
            if (assets[i].Guid == guid)
            {
                insertAt++;
            }
        }

        bucket.Insert(insertAt, asset);
    }

    // Caller must hold sync.
    private void RemoveFromGuidIndexFromLock(IAsset asset)
    {
        // The GUID recorded at indexing time is used, not the asset's current one, because a
        // reindex runs after the GUID has already changed.
        if (!indexedGuids.Remove(asset, out var guid))
        {
            return;
        }

        if (assetsByGuid.TryGetValue(guid, out var bucket))
        {
            bucket.Remove(asset);
            if (bucket.Count == 0)
            {
                assetsByGuid.Remove(guid);
            }
        }
    }

    private void OnAssetGuidChanged(object sender, GuidChangedEventArgs _)
    {
        if (sender is not IAsset asset)
        {
            return;
        }

        ReindexAssetGuid(asset);
    }

    private void SetAssetsInternal(IAssets assets)
    {
        foreach (var asset in AsReadOnly())
        {
            SetAssetsInternal(asset, assets);
        }
    }

    /// <summary>
    /// Only BaseAsset instances carry an owning collection or owner assets. For other assets the
    /// get returns null and the sets do nothing.
    /// </summary>
    private static AssetCollection GetOwningCollection(IAsset asset)
    {
        return (asset as BaseAsset)?.OwningCollection;
    }

    private static void SetOwningCollectionInternal(IAsset asset, AssetCollection collection)
    {
        if (asset is BaseAsset ba)
        {
            ba.SetOwningCollectionInternal(collection);
        }
    }

    private static void SetAssetsInternal(IAsset asset, IAssets assets)
    {
        if (asset is BaseAsset ba)
        {
            ba.SetAssetsInternal(assets);
        }
    }

    private void SubscribeToConsumerMessages()
    {
        // ReSharper disable once ConvertClosureToMethodGroup
        consumersAddedSubscription ??= ApplicationDispatcher.Messages.Observe<AssetMessages.ConsumerAdded>().Subscribe(message =>
                                       FindAssetByGuid(message.AssetGuid)?.AddConsumers(message.Consumers));

        // ReSharper disable once ConvertClosureToMethodGroup
        consumersRemovedSubscription ??= ApplicationDispatcher.Messages.Observe<AssetMessages.ConsumerRemoved>().Subscribe(message =>
                                         FindAssetByGuid(message.AssetGuid)?.RemoveConsumers(message.Consumers));
    }

    private sealed class SimpleMonitor(AssetCollection collection)
    {
        private int busyCount;
        private HashSet<IAsset> assets;

        /// <summary>
        /// Read through an atomic no-op exchange so that each read sees the latest count.
        /// </summary>
        private bool Busy => Interlocked.CompareExchange(ref busyCount, 0, 0) != 0;

        private AssetCollection Collection { get; } = collection;

        public IDisposable Enter()
        {
            // The membership baseline is taken only on the outermost entry, so nested entries
            // share one baseline.
            if (!Busy)
            {
                assets = [.. Collection];
            }

            Interlocked.Increment(ref busyCount);
            return new Token(this);
        }

        private void Exit()
        {
            Interlocked.Decrement(ref busyCount);

            if (!Busy)
            {
                // Set differences against the baseline. For example, baseline {A, B} with C added
                // and A removed dispatches added [C] and removed [A].
                var added = Collection.Except(assets).ToList();
                var removed = assets.Except(Collection).ToList();

                if (added.Count > 0 || removed.Count > 0)
                {
                    ApplicationDispatcher.Messages.Dispatch(new AssetsChangedEventArgs(added, removed));
                }

                assets = [.. Collection];
            }
        }

        private sealed class Token(SimpleMonitor owner) : IDisposable
        {
            private SimpleMonitor monitor = owner;

            public void Dispose()
            {
                // The exchange makes Dispose idempotent, so a second disposal never decrements the
                // count again.
                Interlocked.Exchange(ref monitor, null)?.Exit();
            }
        }
    }
}
