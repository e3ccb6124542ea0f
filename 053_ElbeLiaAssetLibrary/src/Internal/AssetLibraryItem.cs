using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Zaldaren.Design;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Wpf;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// One row of the media library: the project's asset (or the assets shown as one, such as a
    /// medium's language versions), its kind, its metadata and the shapes and slides that use it.
    /// Written from its callers.
    /// </summary>
    internal class AssetLibraryItem : NotifyPropertyChangedSource, IDisposable
    {
        private string name;
        private IAssetLibraryItemMetadata metadata;

        public AssetLibraryItem(AssetLibraryItemType itemType, IEnumerable<IAsset> assets)
        {
            ItemType = itemType;
            Assets = new ObservableCollection<IAsset>(assets ?? Enumerable.Empty<IAsset>());
        }

        public AssetLibraryItemType ItemType { get; }

        public ObservableCollection<IAsset> Assets { get; }

        /// <summary>
        /// The first of the item's assets; null for an item that has none.
        /// </summary>
        public IAsset Asset => Assets.FirstOrDefault();

        public IEnumerable<Guid> Guids => Assets.Select(asset => asset.Guid);

        public IAssetLibraryItemMetadata Metadata
        {
            get => metadata;
            set => SetField(ref metadata, value);
        }

        /// <summary>
        /// The asset's display name until one is set.
        /// </summary>
        public string Name
        {
            get => name ?? Asset?.DisplayName ?? string.Empty;
            set => SetField(ref name, value);
        }

        public string AltText => Asset?.AltText;

        /// <summary>
        /// The shapes that use any of the item's assets, each once.
        /// </summary>
        public IReadOnlyList<IAssetConsumer> Consumers => Assets.SelectMany(asset => asset.Consumers ?? Array.Empty<IAssetConsumer>()).Distinct().ToList();

        public Size Dimensions => Metadata is IAssetLibraryVisualMediaMetadata visual ? visual.Dimensions : default;

        public TimeSpan Duration => Metadata is IAssetLibraryTimedMediaMetadata timed ? timed.Duration : TimeSpan.Zero;

        /// <summary>
        /// How many of the item's media assets carry closed captions.
        /// </summary>
        public int MixedClosedCaptionsCount => Assets.OfType<IMediaAsset>().Count(asset => asset.HasClosedCaptions);

        public long NumberOfBytes => Metadata?.NumberOfBytes ?? Assets.Sum(asset => asset.Size);

        public DateTime LastEditedDateTime => Metadata?.LastModifiedDateTime ?? Asset?.DateEdited ?? Asset?.DateModified ?? DateTime.MinValue;

        /// <summary>
        /// When the earliest of the item's assets came into the project.
        /// </summary>
        public DateTime ImportedDateTime => Assets.Count == 0 ? DateTime.MinValue : Assets.Min(asset => asset.DateImported ?? asset.DateAdded);

        /// <summary>
        /// Whether a user of the asset counts for the given kind of item: a character item counts
        /// character shapes, a sound counts sounds, any other kind every user that is not a
        /// character shape.
        /// </summary>
        public bool IsConsumerAvailableForItemType(IAssetConsumer consumer, AssetLibraryItemType itemType) => itemType switch
        {
            AssetLibraryItemType.Character => consumer is ICharacterShape,
            AssetLibraryItemType.Audio => consumer is ISound,
            _ => consumer is not ICharacterShape,
        };

        /// <summary>
        /// How many users the item has as the given kind of item.
        /// </summary>
        public int UseCountForItemType(AssetLibraryItemType itemType) => Consumers.Count(consumer => IsConsumerAvailableForItemType(consumer, itemType));

        public virtual void Dispose()
        {
            metadata?.Dispose();
        }
    }
}
