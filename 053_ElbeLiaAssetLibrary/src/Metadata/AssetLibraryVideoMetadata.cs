using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Properties;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Wpf;
using Command = Zaldaren.Design.Commands.Command;

namespace ElbeLia.AssetLibrary.Metadata;

/// <summary>
/// Metadata for a video asset (or the assets shown as one item): its frame size, read once from
/// the first asset's file. Written from its callers.
/// </summary>
internal sealed class AssetLibraryVideoMetadata : NotifyPropertyChangedSource, IAssetLibraryItemMetadata, IAssetLibraryVisualMediaMetadata
{
    private Size? dimensions;

    public AssetLibraryVideoMetadata(ObservableCollection<IAsset> assets)
    {
        Assets = assets ?? new ObservableCollection<IAsset>();
    }

    public ObservableCollection<IAsset> Assets { get; }

    public IAsset Asset => Assets.FirstOrDefault();

    public Size Dimensions
    {
        get
        {
            if (dimensions == null)
            {
                dimensions = Size.Empty;
                if (Asset is IVideoAsset videoAsset)
                {
                    VideoAsset.GetMovieSize(videoAsset, out var movieSize, out _, out _);
                    dimensions = new Size(movieSize.Width, movieSize.Height);
                }
            }

            return dimensions.Value;
        }
    }

    public ImageSource ThumbnailImageSource => null;

    public object DimensionsSortMember => Dimensions.IsEmpty ? 0d : Dimensions.Width * Dimensions.Height;

    public long NumberOfBytes => Assets.Sum(asset => asset.Size);

    public object NumberOfBytesSortMember => NumberOfBytes;

    public DateTime LastModifiedDateTime => Asset?.DateEdited ?? Asset?.DateModified ?? DateTime.MinValue;

    public object LastModifiedDateTimeSortMember => LastModifiedDateTime;

    public object UseCountSortMember => Assets.Sum(asset => asset.Consumers?.Count ?? 0);

    public string GroupId => Asset?.Guid.ToString() ?? string.Empty;

    public bool CanEdit => Asset != null && !Asset.IsMissing;

    public string TransactionName => string.Empty;

    public string Export() => Command.GetCommand<ExportOriginalCommand>().ExportAsset(Asset, null, Resources.ExportSelectedItemTitle);

    public void Dispose()
    {
    }
}
