/*
 * Replaces the selected picture with an image chosen from the media library. The GUIDs of all
 * selected shapes are collected, with video shapes contributing their thumbnail GUID. That set is
 * reduced to one GUID and looked up on the slide. The asset goes to the presenter, whose result is
 * wrapped in a completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.Commands;

internal class ChangePictureFromMediaLibraryCommand : Zaldaren.Design.Commands.ChangePictureCommand
{
    private IAssetLibraryPresenter assetLibraryPresenter;

    public override string Text => Resources.InsertFromMediaLibraryCommandText;

    protected internal override Task<ReplacementImageInfo> GetReplacementImageInfoAsync(IAsset existingAsset = null)
    {
        // The presenter is resolved once per command instance on first call.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
        var result = assetLibraryPresenter.ReplaceImage(ReplaceableImageAsset);

        // The existingAsset parameter is not used; the lookup always comes from the current
        // selection.
        return Task.FromResult(result != null ? new ReplacementImageInfo(result.Asset) : null);
    }

    public static IAsset ReplaceableImageAsset
    {
        get
        {
            var slideBase = ProjectProvider.CurrentSlideBase;
            var shapes = slideBase.Shapes.Selected;
            var assets = slideBase.Assets;

            // Unlike the audio and character commands, no type filter is applied, so every
            // selected shape adds a GUID.
            var pictureShapesAssetId = shapes.Select(shape =>
            {
                var assetId = shape.AssetLibraryAssetGuid;

                return shape is IVideoShape colorLibraryVideoShape
                    ? colorLibraryVideoShape.ThumbnailAssetGuid
                    : assetId;
            }).ToList();

            var assetGuid = pictureShapesAssetId.GetConsistentValue(Guid.Empty);

            return assets.FindAsset(assetGuid);
        }
    }
}
