using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Properties;
using Zaldaren.Wpf;
using Zaldaren;
using Command = Zaldaren.Design.Commands.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ElbeLia.AssetLibrary.Metadata;

/// <summary>
/// Metadata for a picture asset (or the assets shown as one item): its thumbnail, full image and
/// pixel dimensions, read from the first asset and cached. Written from its callers; characters
/// derive from it.
/// </summary>
internal abstract class AssetLibraryImageMetadata : NotifyPropertyChangedSource, IAssetLibraryItemMetadata, IAssetLibraryVisualMediaMetadata
{
    private const int ThumbnailDimensionPixels = 256;
    private ImageSource thumbnailImageSource;
    private ImageSource fullImageSource;
    private Size? dimensions;
    private bool isPreviewing;

    public AssetLibraryImageMetadata(ObservableCollection<IAsset> assets)
    {
        Assets = assets ?? new ObservableCollection<IAsset>();
    }

    public ObservableCollection<IAsset> Assets { get; }

    public IAsset Asset => Assets.FirstOrDefault();

    /// <summary>
    /// Set by the properties view while the full image is shown.
    /// </summary>
    public bool IsPreviewing
    {
        get => isPreviewing;
        set => SetField(ref isPreviewing, value);
    }

    public virtual ImageSource ThumbnailImageSource => thumbnailImageSource ??= ReadImage(ThumbnailDimensionPixels);

    public ImageSource FullImageSource => fullImageSource ??= ReadImage(0);

    public Size Dimensions
    {
        get
        {
            if (dimensions == null)
            {
                using IImageContainer container = Asset?.GetImage();
                dimensions = container?.Image == null ? Size.Empty : new Size(container.Image.Width, container.Image.Height);
            }

            return dimensions.Value;
        }
    }

    public object DimensionsSortMember => Dimensions.IsEmpty ? 0d : Dimensions.Width * Dimensions.Height;

    public long NumberOfBytes => Assets.Sum(asset => asset.Size);

    public object NumberOfBytesSortMember => NumberOfBytes;

    public DateTime LastModifiedDateTime => Asset?.DateEdited ?? Asset?.DateModified ?? DateTime.MinValue;

    public object LastModifiedDateTimeSortMember => LastModifiedDateTime;

    public object UseCountSortMember => Assets.Sum(asset => asset.Consumers?.Count ?? 0);

    public virtual string GroupId => Asset?.Guid.ToString() ?? string.Empty;

    public virtual bool CanEdit => Asset != null && !Asset.IsMissing;

    public virtual string TransactionName => string.Empty;

    /// <summary>
    /// Places the item on each of the given slides.
    /// </summary>
    public abstract void InsertOnSelectedSlides(IReadOnlyList<ISlideBase> slides);

    public virtual string Export()
    {
        return Command.GetCommand<ExportOriginalCommand>().ExportAsset(Asset, null, Resources.ExportSelectedItemTitle);
    }

    public virtual void Dispose()
    {
        thumbnailImageSource = null;
        fullImageSource = null;
    }

    private ImageSource ReadImage(int maxSize)
    {
        using IImageContainer container = Asset?.GetImage(maxSize);
        return container?.Image?.ToBitmapImage();
    }
}
