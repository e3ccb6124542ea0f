using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.ViewModels;
using ElbeLia.AssetLibrary.Views;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.AssetLibrary;

/// <summary>
/// Opens the media library window on the current project's assets: shown to browse, or modally
/// with the filter of one kind to pick the items that are inserted or that replace an asset.
/// Written from its callers (the media library button, the "from media library" commands).
/// </summary>
internal sealed class AssetLibraryPresenter : IAssetLibraryPresenter
{
    private static readonly AssetLibraryItemType[] ItemTypes =
    {
        AssetLibraryItemType.Image, AssetLibraryItemType.Video, AssetLibraryItemType.Audio, AssetLibraryItemType.Character,
    };

    private readonly IProjectProvider projectProvider;

    /// <summary>
    /// The open <see cref="AssetLibraryWindow"/>, held as an object: a field of a WPF type would make
    /// the presenter's type (and the module that registers it) fail to load where WPF is absent.
    /// </summary>
    private object window;

    public AssetLibraryPresenter(IProjectProvider projectProvider)
    {
        this.projectProvider = projectProvider ?? throw new ArgumentNullException(nameof(projectProvider));
    }

    public event EventHandler Closed;

    /// <summary>
    /// Shows the library (or brings the open one forward), with the item that holds the given
    /// asset selected.
    /// </summary>
    public void Show(Guid? assetLibraryItemGuid = null)
    {
        var shown = (AssetLibraryWindow)window;
        if (shown is null)
        {
            shown = Open(picking: false, allowMultiSelect: true);
            shown.Show();
        }
        else
        {
            shown.Activate();
        }

        if (assetLibraryItemGuid is Guid guid)
        {
            var item = shown.ViewModel.Items.FirstOrDefault(candidate => candidate.Guids.Contains(guid));
            if (item != null)
            {
                shown.ViewModel.SelectFilterForItemType(item.ItemType);
                shown.ViewModel.SelectItemsWithGuids(new[] { guid });
            }
        }
    }

    public void ShowDialog() => Open(picking: false, allowMultiSelect: true).ShowDialog();

    public IReadOnlyList<AssetInfo> UseImages(bool allowMultiSelect) => Pick(AssetLibraryItemType.Image, allowMultiSelect, null).Select(ToAssetInfo).ToList();

    public IReadOnlyList<AssetInfo> InsertImages() => Pick(AssetLibraryItemType.Image, true, null).Select(ToAssetInfo).ToList();

    public IReadOnlyList<AssetInfo> InsertAudio() => Pick(AssetLibraryItemType.Audio, true, null).Select(ToAssetInfo).ToList();

    public IReadOnlyList<AssetInfo> InsertVideo() => Pick(AssetLibraryItemType.Video, true, null).Select(ToAssetInfo).ToList();

    public IReadOnlyList<ICharacterConfiguration> InsertCharacter() => Pick(AssetLibraryItemType.Character, true, null).Select(ToCharacterConfiguration).ToList();

    /// <summary>
    /// The picked item's asset; null when the pick is cancelled.
    /// </summary>
    public AssetInfo ReplaceImage(IAsset existingAsset) => Pick(AssetLibraryItemType.Image, false, existingAsset).Select(ToAssetInfo).FirstOrDefault();

    public AssetInfo ReplaceAudio(IAsset existingAsset) => Pick(AssetLibraryItemType.Audio, false, existingAsset).Select(ToAssetInfo).FirstOrDefault();

    public AssetInfo ReplaceVideo(IAsset existingAsset) => Pick(AssetLibraryItemType.Video, false, existingAsset).Select(ToAssetInfo).FirstOrDefault();

    public ICharacterConfiguration ReplaceCharacter(IAsset existingAsset) => Pick(AssetLibraryItemType.Character, false, existingAsset).Select(ToCharacterConfiguration).FirstOrDefault();

    public void Close() => ((AssetLibraryWindow)window)?.Close();

    /// <summary>
    /// The kind of library item an asset is shown as; Unknown for an asset the library does not
    /// list (closed captions, 3D objects ...).
    /// </summary>
    internal static AssetLibraryItemType ItemTypeOf(IAsset asset) => asset switch
    {
        ICharacterAsset => AssetLibraryItemType.Character,
        IVideoAsset => AssetLibraryItemType.Video,
        IAudioAsset => AssetLibraryItemType.Audio,
        IVectorAsset => AssetLibraryItemType.Image,
        _ when AssetTypeCalculator.IsRaster(asset.AssetType) || AssetTypeCalculator.IsMetaFile(asset.AssetType) => AssetLibraryItemType.Image,
        _ => AssetLibraryItemType.Unknown,
    };

    /// <summary>
    /// One item for each asset the library lists: not deleted, and in use unless it is shown
    /// when unused.
    /// </summary>
    internal static IEnumerable<AssetLibraryItem> CreateItems(IEnumerable<IAsset> assets) =>
        from asset in assets
        where !asset.IsDeleted && (!asset.IsHiddenIfNotUsed || asset.Consumers?.Count > 0)
        let itemType = ItemTypeOf(asset)
        where itemType != AssetLibraryItemType.Unknown
        select new AssetLibraryItem(itemType, new[] { asset });

    /// <summary>
    /// The view model's selected items of the given kind (a pick takes only items of its kind).
    /// </summary>
    internal static List<AssetLibraryItem> SelectedItemsOfType(AssetLibraryWindowViewModel viewModel, AssetLibraryItemType itemType) =>
        viewModel.SelectedItems?.Cast<AssetLibraryItem>().Where(item => item.ItemType == itemType && item.Asset != null).ToList() ?? new List<AssetLibraryItem>();

    internal static AssetInfo ToAssetInfo(AssetLibraryItem item) => new AssetInfo(item.Asset, item.Consumers.ToList());

    internal static ICharacterConfiguration ToCharacterConfiguration(AssetLibraryItem item) => (item.Asset as ICharacterAsset)?.Configuration;

    internal static AssetLibraryWindowViewModel CreateViewModel(IEnumerable<IAsset> assets)
    {
        var viewModel = new AssetLibraryWindowViewModel(ItemTypes.Select(itemType => new ItemTypePropertiesViewModel(itemType)), null);
        foreach (var item in CreateItems(assets ?? Enumerable.Empty<IAsset>()))
        {
            viewModel.Items.Add(item);
        }

        return viewModel;
    }

    /// <summary>
    /// Opens the library modally on the given kind, with the item holding the existing asset
    /// selected; the items picked, none when the window is cancelled.
    /// </summary>
    private List<AssetLibraryItem> Pick(AssetLibraryItemType itemType, bool allowMultiSelect, IAsset existingAsset)
    {
        var pickWindow = Open(picking: true, allowMultiSelect);
        pickWindow.ViewModel.SelectFilterForItemType(itemType);
        if (existingAsset != null)
        {
            pickWindow.ViewModel.SelectItemsWithGuids(new[] { existingAsset.Guid });
        }

        return pickWindow.ShowDialog() == true ? SelectedItemsOfType(pickWindow.ViewModel, itemType) : new List<AssetLibraryItem>();
    }

    private AssetLibraryWindow Open(bool picking, bool allowMultiSelect)
    {
        var viewModel = CreateViewModel(projectProvider.Project?.Assets);
        var opened = new AssetLibraryWindow(viewModel, picking, allowMultiSelect);
        opened.Closed += (_, _) =>
        {
            viewModel.Dispose();
            if (window == opened)
            {
                window = null;
                Closed?.Invoke(this, EventArgs.Empty);
            }
        };
        window = opened;
        return opened;
    }
}
