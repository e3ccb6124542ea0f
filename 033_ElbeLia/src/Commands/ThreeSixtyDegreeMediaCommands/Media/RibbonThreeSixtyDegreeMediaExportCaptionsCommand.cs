/*
 * Saves the closed captions of the audio or video under the selected marker to a file the user
 * picks. OnExecute tries audio first and then video. ExportClosedCaptions checks that the
 * captionable asset and the captions asset both exist. It then suggests a VTT filename and writes
 * the captions asset to the chosen path when the dialog returns true.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Document;
using Zaldaren.Package;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;
using Zaldaren.Enums;
using System.IO;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaExportCaptionsCommand : RibbonThreeSixtyDegreeMediaCaptionsBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.RibbonExportTranslationMenuCommandText;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ClosedCaptionsExportToolTip;

    protected RibbonThreeSixtyDegreeMediaExportCaptionsCommand()
    {
        Image = ZaldarenResources.ClosedCaptionExport;
        // Refreshes on history and shape-selection changes, since either can add or remove the
        // captions being exported.
        Events |= Zaldaren.Design.Commands.ProjectEvent.HistoryChanged | Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        if (CommandConditions.IsSelected(MediaSelectionType.Audio))
        {
            ExportClosedCaptions(Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker));
            // Returns so that a selection counting as audio is never exported a second time as
            // video.
            return;
        }

        if (CommandConditions.IsSelected(MediaSelectionType.Video))
        {
            ExportClosedCaptions(Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker));
        }
    }

    private static void ExportClosedCaptions<T>(IClosedCaptionedMedia<T>? media) where T : IClosedCaptionedMedia<T>
    {
        // The captionable asset is required because its original filename seeds the suggested
        // export name.
        if (media?.CaptionableMediaAsset == null)
        {
            return;
        }

        var captionsAsset = media.ClosedCaptionsAsset;
        // No captions means nothing to export, so no dialog is shown.
        if (captionsAsset == null)
        {
            return;
        }

        // The default name is the media's original filename with the captions (VTT) extension,
        // e.g. "tour.mp4" becomes "tour.vtt".
        if (RibbonAccessibilityExportCaptionsCommand<T>.ShowDialog(
                Path.ChangeExtension(media.CaptionableMediaAsset.OriginalFilename, MediaDataPartTypeInfo.GetTargetExtension(MediaDataPartType.Vtt)),
                null,
                out var filename))
        {
            // Runs only when ShowDialog returns true, writing to the filename it hands back
            // through its out parameter.
            captionsAsset.SaveAssetToFile(filename);
        }
    }
}
