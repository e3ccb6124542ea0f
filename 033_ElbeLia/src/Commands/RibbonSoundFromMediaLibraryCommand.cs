using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Forms;
using Autofac;

namespace ElbeLia.Commands;

/// <summary>
/// Ribbon command that inserts sounds picked from the media library onto the current slide as one
/// undoable step.
/// </summary>
public class RibbonSoundFromMediaLibraryCommand : BaseCommand
{
    private IAssetLibraryPresenter assetLibraryPresenter;

    protected RibbonSoundFromMediaLibraryCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AudioLibrary22x22);
    }

    public override string Text => ElbeLia.Properties.Resources.InsertFromMediaLibraryCommandText;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.InsertSoundFromFileToolTip;

    protected override void OnExecute(params object[] values)
    {
        // The presenter is resolved on first use and then kept for the life of the command.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();

        IReadOnlyList<AssetInfo> assetInfos = assetLibraryPresenter.InsertAudio();
        // Nothing is inserted when the picker returns null or an empty list, or when no slide is
        // current.
        if (assetInfos != null && assetInfos.Count > 0 && ProjectProvider.CurrentSlideBase != null)
        {
            AddSounds(assetInfos);

            // The editing context is refreshed only when the slide view is showing inside a main
            // form.
            if (SlideView != null && SlideView.Visible && SlideView.ParentForm is MainFormBase form)
            {
                form.UpdateEditingContext(true);
            }
        }
    }

    private void AddSounds(IEnumerable<AssetInfo> assetInfos)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;
        // All sounds go into one undo group, so a single undo removes the whole batch.
        using (var group = UndoManager.BeginUndoGrouping(ToolTipTitle))
        {
            // The shape collection is registered before any sound is added, so undo can restore
            // its earlier state.
            group.Add(slide.Shapes);

            foreach (AssetInfo assetInfo in assetInfos)
            {
                // Assets that are not audio assets are skipped.
                if (assetInfo.Asset is IAudioAsset asset)
                {
                    GetCommand<Zaldaren.Design.Commands.Ribbon.RibbonSoundFromFileCommand>().AddCompositeSoundToSlide(asset, slide);
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        // As inserting a sound from a file: not while a drawing is being edited.
        Enabled = EditingSlide && !EditingSlideDraw;
        Visible = true;
    }
}
