using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Properties;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using Command = Zaldaren.Design.Commands.Command;

namespace ElbeLia.AssetLibrary.Metadata;

/// <summary>
/// Metadata for a sound asset (or the assets shown as one item): its users, and the replacement of
/// the sound on them in one undoable step. Written from its callers.
/// </summary>
internal sealed class AssetLibraryAudioMetadata : NotifyPropertyChangedSource, IAssetLibraryItemMetadata
{
    public AssetLibraryAudioMetadata(ObservableCollection<IAsset> assets)
    {
        Assets = assets ?? new ObservableCollection<IAsset>();
    }

    public ObservableCollection<IAsset> Assets { get; }

    public IAsset Asset => Assets.FirstOrDefault();

    /// <summary>
    /// The shapes that use any of the assets, each once.
    /// </summary>
    public IReadOnlyList<IAssetConsumer> Consumers => Assets.SelectMany(asset => asset.Consumers ?? Array.Empty<IAssetConsumer>()).Distinct().ToList();

    public ImageSource ThumbnailImageSource => null;

    public object DimensionsSortMember => 0d;

    public long NumberOfBytes => Assets.Sum(asset => asset.Size);

    public object NumberOfBytesSortMember => NumberOfBytes;

    public DateTime LastModifiedDateTime => Asset?.DateEdited ?? Asset?.DateModified ?? DateTime.MinValue;

    public object LastModifiedDateTimeSortMember => LastModifiedDateTime;

    public object UseCountSortMember => Consumers.Count;

    public string GroupId => Asset?.Guid.ToString() ?? string.Empty;

    public bool CanEdit => Asset != null && !Asset.IsMissing;

    public string TransactionName => Resources.ReplaceSoundTransactionName;

    /// <summary>
    /// Runs the replacement of the sound with the new asset in one undo group.
    /// </summary>
    public void ReplaceAsset(IAudioAsset newAsset, Action<IUndoGroup> replace)
    {
        using var undoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(TransactionName);
        replace(undoGroup);
    }

    public string Export() => Command.GetCommand<ExportOriginalCommand>().ExportAsset(Asset, null, Resources.ExportSelectedItemTitle);

    public void Dispose()
    {
    }
}
