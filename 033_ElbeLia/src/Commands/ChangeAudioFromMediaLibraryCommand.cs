/*
 * Replaces the selected audio with a choice from the media library. It reduces the GUIDs of the
 * selected sound shapes to one value and looks up that asset on the current slide. The asset goes
 * to the library presenter, whose result becomes the replacement audio. The work is synchronous
 * and only wrapped in a completed task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.Commands;

internal class ChangeAudioFromMediaLibraryCommand : ChangeAudioCommand
{
    private IAssetLibraryPresenter assetLibraryPresenter;

    public override string Text => Resources.InsertFromMediaLibraryCommandText;

    protected ChangeAudioFromMediaLibraryCommand()
    {
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.MediaLibraryOperation);
    }

    protected override Task<AudioResult?> GetReplacementAudioAsync(IUndoGroup undoGroup)
    {
        // Resolved from the container on first use and cached for the life of this command
        // instance.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
        var result = assetLibraryPresenter.ReplaceAudio(ReplaceableAudioAsset);

        // A null presenter result yields a null AudioResult; otherwise the second constructor
        // argument is null.
        return Task.FromResult<AudioResult?>(result != null ? new AudioResult(result, null) : null);
    }

    public static IAsset ReplaceableAudioAsset
    {
        get
        {
            var slideBase = ProjectProvider.CurrentSlideBase;
            var shapes = slideBase.Shapes.Selected;
            var assets = slideBase.Assets;

            // Non-sound selected shapes are filtered out before collecting GUIDs.
            var soundShapeAssetId = shapes.OfType<ISound>().Select(shape => shape.AssetLibraryAssetGuid).ToList();
            // The collected GUIDs are reduced to one value, with Guid.Empty passed as the default.
            var assetGuid = soundShapeAssetId.GetConsistentValue(Guid.Empty);

            return assets.FindAsset(assetGuid);
        }
    }
}
