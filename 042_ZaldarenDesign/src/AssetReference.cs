/*
 * Holds a reference from one data source to a single asset by Guid. The asset is looked up lazily
 * in the slide's assets, or else in the current project's assets. Changing the Guid or the asset
 * sends ConsumerRemoved for the old Guid and then ConsumerAdded for the new one through
 * ApplicationDispatcher. These messages are skipped when events are suppressed, when the data
 * source has no slide, or when the Guid is empty. The Guid is stored as an XML attribute or as an
 * ISerializable entry, and every language-specific member gives back the same single asset.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    public sealed class AssetReference : IAssetReference, ISerializable
    {
        private readonly IAssetReferenceDataSource dataSource;
        private readonly Func<bool> canRaiseEventsFunc;
        private readonly bool writeEmptyGuidAttribute;

        private ISlideBase slide;
        /// <summary>
        /// A slide is cached once found, but a null result is fetched again on the next access.
        /// </summary>
        private ISlideBase Slide => slide ?? (slide = dataSource.Slide);

        private IAssets Assets => Slide?.Assets ?? ProjectProvider.Current?.Assets;

        private Guid GuidValue { get; set; }
        /// <summary>
        /// When the value is unchanged, no messages are sent. Otherwise the old Guid is released
        /// first, then the cached asset is cleared so the next read looks up the new Guid, and then
        /// the new Guid is announced.
        /// </summary>
        public Guid AssetGuid
        {
            get => GuidValue;
            set
            {
                if (GuidValue == value) return;
                DecrementUsageCountForConsumer();
                GuidValue = value;
                asset = null;
                IncrementUsageCountForConsumer();
            }
        }

        public IAsset PrimaryAsset { get => Asset; set => Asset = value; }

        private IAsset asset;
        public IAsset Asset
        {
            // A failed lookup is not cached, so each read repeats FindAsset until the asset
            // appears.
            get => asset ?? (asset = Assets?.FindAsset(GuidValue));
            set
            {
                // Assigning null sets the Guid to Empty, so the increment that follows sends no
                // message.
                if (Asset == value) return;
                DecrementUsageCountForConsumer();
                asset = value;
                GuidValue = asset?.Guid ?? Guid.Empty;
                IncrementUsageCountForConsumer();
            }
        }

        public IAsset GetAssetForLanguage(ILanguage language) => Asset;

        public bool HasAssetForLanguage(ILanguage language)
        {
            // Returns true for a null language or the project's primary language. Any other
            // language, or unresolved languages, gives false even when an asset exists.
            return Asset != null && (language == null || Assets?.Project?.Languages?.IsPrimary(language) == true);
        }

        public void AddAssetReference(IAssetUsageCalculator calculator, Action<IAssetUsageCalculator, Guid> addAction)
        {
            foreach (var guid in GetAssetGuids())
            {
                addAction(calculator, guid);
            }
        }

        public bool ContainsAssetGuid(Guid assetGuid)
        {
            return AssetGuid == assetGuid;
        }

        public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            if (AssetGuid == oldAssetGuid) Asset = newAsset;
        }

        public void ReplacePrimaryAsset(IAsset newPrimaryAsset)
        {
            Asset = newPrimaryAsset;
        }

        /// <summary>
        /// This reads dataSource.Slide directly instead of the cached slide, so the check reflects
        /// the data source's current slide.
        /// </summary>
        private bool CanRaiseEvents => canRaiseEventsFunc() && dataSource.Slide != null;

        public AssetReference(IAssetReferenceDataSource dataSource, Func<bool> canRaiseEventsFunc = null, bool writeEmptyGuidAttribute = false)
        {
            this.dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            this.canRaiseEventsFunc = canRaiseEventsFunc ?? (() => true);
            this.writeEmptyGuidAttribute = writeEmptyGuidAttribute;
        }
        
        public static IAssetReference AsWeakReference(IAssetReferenceDataSource dataSource, Func<bool> canRaiseEventsFunc = null, bool writeEmptyGuidAttribute = false)
        {
            // Unless a delegate is passed, a weak reference never sends consumer messages.
            return new AssetReference(dataSource, canRaiseEventsFunc ?? (() => false), writeEmptyGuidAttribute);
        }

        public void IncrementUsageCountForConsumer() => IncrementUsageCountForConsumer(AssetGuid);

        public void IncrementUsageCountForConsumer(Guid newAssetGuid)
        {
            if (!CanRaiseEvents || newAssetGuid == Guid.Empty) return;
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(newAssetGuid, dataSource));

        }

        private void DecrementUsageCountForConsumer() => DecrementUsageCountForConsumer(AssetGuid);

        public void DecrementUsageCountForConsumer(Guid oldAssetGuid)
        {
            if (!CanRaiseEvents || oldAssetGuid == Guid.Empty) return;
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(oldAssetGuid, dataSource));
        }

        public void WriteToXElement(IXWriter writer, XElement element, XName name)
        {
            var assetGuid = AssetGuid;
            // Only a non-empty Guid is registered as a media reference. An empty Guid is written
            // as an attribute only when writeEmptyGuidAttribute is set.
            if (assetGuid != Guid.Empty)
            {
                element.Add(new XAttribute(name, assetGuid));
                writer.AddMediaReference(assetGuid);
            }
            else if (writeEmptyGuidAttribute)
            {
                element.Add(new XAttribute(name, assetGuid));
            }
        }

        public void ReadFromXElement(XElement element, XName name)
        {
            // A missing attribute sets Guid.Empty. Assigning through AssetGuid sends a
            // ConsumerRemoved message for any previous Guid.
            AssetGuid = element.HasAttribute(name) ? (Guid)element.Attribute(name) : Guid.Empty;
        }

        public IEnumerable<IAsset> GetAssets()
        {
            // This yields one element even when the asset cannot be resolved, in which case that
            // element is null.
            yield return Asset;
        }

        /// <summary>
        /// A resolved asset supplies its own Guids, which may be several. Otherwise the single
        /// stored Guid is returned, and it may be Empty.
        /// </summary>
        public IEnumerable<Guid> GetAssetGuids() => Asset?.GetAssetGuids() ?? new[] { AssetGuid };

        public IEnumerable<Guid> GetAssetGuidsForLanguage(ILanguage language) => GetAssetGuids();

        public void GetObjectData(SerializationInfo info, StreamingContext context)
            => GetObjectData(info, context, SerializationConstants.AssetGuid, null);

        public void GetObjectData(SerializationInfo info, StreamingContext context, string primaryName, string variantsName = null)
        {
            info.AddValue(primaryName, AssetGuid);
        }

        public bool SetObjectData(SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, StreamingContext context)
            => SetObjectData(entry, c, context, SerializationConstants.AssetGuid, null);

        public bool SetObjectData(SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, StreamingContext context, string primaryName, string variantsName = null)
        {
            Guid assetGuid = Guid.Empty;
            // A null primaryName falls back to "assetguid". If the entry does not match, the
            // method returns false and leaves the Guid unchanged.
            if (Serialization.GetGuid(entry, c, primaryName ?? SerializationConstants.AssetGuid, ref assetGuid))
            {
                AssetGuid = assetGuid;
                return true;
            }
            return false;
        }

        internal static class SerializationConstants
        {
            public const string AssetGuid = "assetguid";
        }


    }
}
