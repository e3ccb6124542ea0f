/*
 * Drives the asset library UI. Show takes an optional library item guid, and ShowDialog takes no
 * arguments. The Insert and Use methods return lists of AssetInfo or character configurations.
 * Each Replace method takes the existing asset and returns a single result. Close ends the
 * session, and the Closed event follows it.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
namespace Zaldaren.Design;

public interface IAssetLibraryPresenter
{
    void Show(Guid? assetLibraryItemGuid = null);
    void ShowDialog();
    IReadOnlyList<AssetInfo> UseImages(bool allowMultiSelect);
    IReadOnlyList<AssetInfo> InsertImages();
    IReadOnlyList<AssetInfo> InsertAudio();
    IReadOnlyList<AssetInfo> InsertVideo();
    IReadOnlyList<ICharacterConfiguration> InsertCharacter();
    AssetInfo ReplaceImage(IAsset existingAsset);
    AssetInfo ReplaceAudio(IAsset existingAsset);
    AssetInfo ReplaceVideo(IAsset existingAsset);
    ICharacterConfiguration ReplaceCharacter(IAsset existingAsset);
    void Close();

    event EventHandler Closed;
}
