/*
 * Opens the closed-captions editor for the audio or video selected in the 360-degree media editor
 * and stores what the user saved or cleared. OnExecute picks the selected media, with audio
 * checked before video. AddClosedCaptions shows the editor through
 * RibbonAddCaptionsCommand<T>.ViewClosedCaptions and acts on its return code. With localization
 * on, it writes one asset per language key through SetClosedCaptionAssetsForMedia; with it off, it
 * writes a single ClosedCaptionsAsset. OnUpdate uses HasClosedCaptions to hide the command once
 * the selection already has captions.
 */
using ClosedCaptionsEditorReturnCode = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorReturnCode;
using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaAddCaptionsCommand : ThreeSixtyDegreeMediaEditorCommand
{
    /// <summary>
    /// The label reads ManageCaptions when the AI Assistant subscription feature is available and
    /// AddCaptions otherwise.
    /// </summary>
    public override string Text =>
        FeatureExtensions.IsAvailable(Features.AiAssistantSubscription) ?
            Zaldaren.Design.Properties.Resources.ManageCaptions : Zaldaren.Design.Properties.Resources.AddCaptions;
    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ClosedCaptionsCreateToolTip;

    protected RibbonThreeSixtyDegreeMediaAddCaptionsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SaveCaptionTranslation);
        // Adds selection changes to the project events this command reacts to, so that its state
        // is recomputed when another shape is picked.
        Events |= ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        // If neither audio nor video is selected, the command does nothing.
        if (CommandConditions.IsSelected(MediaSelectionType.Audio))
        {
            // A null Editor yields null media here, and AddClosedCaptions then returns at its
            // first check.
            AddClosedCaptions(Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker),
                MediaType.Audio);
        }
        else if (CommandConditions.IsSelected(MediaSelectionType.Video))
        {
            AddClosedCaptions(Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker),
                MediaType.Video);
        }
    }

    protected override void OnUpdate()
    {
        // The command is hidden while the selected media already has a caption asset. It is
        // enabled when either the audio or the video requirement is met.
        Visible = !HasClosedCaptions();
        Enabled = CommandConditions.AreRequiredCommandsEnabled(
                      CommandConditions.Requires.IsAudioSelected) ||
                  CommandConditions.AreRequiredCommandsEnabled(
                      CommandConditions.Requires.IsVideoSelected);
    }

    private static void AddClosedCaptions<T>(IClosedCaptionedMedia<T> media, MediaType mediaType)
        where T : IClosedCaptionedMedia<T>
    {
        // Precondition: the media has a captionable asset that accepts imported captions;
        // otherwise nothing is shown.
        if (media?.CaptionableMediaAsset == null || !media.SupportsImportedClosedCaptions)
        {
            return;
        }

        // Display names in the editor are plain file names when the asset has at most one
        // consumer. With two or more consumers, AssetNameCalculator builds the name instead.
        switch (RibbonAddCaptionsCommand<T>.ViewClosedCaptions(media, mediaType,
                    filePath => media.CaptionableMediaAsset.Asset.Consumers.Count <= 1
                        ? Path.GetFileName(filePath)
                        : AssetNameCalculator.CalculateDisplayFileName(filePath),
                    out var captions))
        {
            case ClosedCaptionsEditorReturnCode.Cancel:
                return;
            // Cleared maps every returned language key to null. SetClosedCaptionAssetsForMedia
            // then removes the media's own asset (the empty key) and sets HasClosedCaptions false
            // on each matching variant.
            case ClosedCaptionsEditorReturnCode.Cleared:
                if (FeatureExtensions.IsAvailable(Features.Localization, false))
                {
                    // A null language key becomes the empty string, which
                    // SetClosedCaptionAssetsForMedia treats as the media itself. Two entries with
                    // the same key, including one null and one empty, make ToDictionary throw.
                    SetClosedCaptionAssetsForMedia(media,
                        captions.ToDictionary(a => a.Item1 ?? string.Empty, _ => (IAsset) null));
                }
                else
                {
                    media.ClosedCaptionsAsset = null;
                }

                break;
            case ClosedCaptionsEditorReturnCode.Saved:
                if (FeatureExtensions.IsAvailable(Features.Localization, false))
                {
                    SetClosedCaptionAssetsForMedia(media,
                        captions.ToDictionary(a => a.Item1 ?? string.Empty, a => a.Item2));
                }
                else
                {
                    // Without localization, only the first returned caption's asset is kept, and
                    // any others are ignored.
                    media.ClosedCaptionsAsset = captions.FirstOrDefault().Item2;
                }

                break;
        }
    }

    private static void SetClosedCaptionAssetsForMedia<T>(IClosedCaptionedMedia<T> media,
        IReadOnlyDictionary<string, IAsset> value) where T : IClosedCaptionedMedia<T>
    {
        if (media == null)
        {
            return;
        }

        // The empty key carries the media's own caption asset. The reference check skips the
        // assignment when the same asset is already set.
        if (value.TryGetValue(string.Empty, out var asset))
        {
            if (!ReferenceEquals(media.ClosedCaptionsAsset, asset))
            {
                media.ClosedCaptionsAsset = asset;
            }
        }

        // Media without variants has no language assets to update, as in the flag case above.
        if (media.CaptionableMediaAsset?.Asset?.Variants == null)
        {
            return;
        }

        // Each language variant is looked up by its asset guid. It is updated only when it is a
        // mutable media asset and its language key is in the dictionary, so variants not returned
        // by the editor keep their captions.
        foreach (var assetForLanguage in media.CaptionableMediaAsset.Asset.Variants.AssetGuids)
        {
            if (BaseCommand.Project.Assets.FindAsset(assetForLanguage.Value) is
                    IMutableMediaAsset mutableMediaAsset &&
                value.TryGetValue(assetForLanguage.Key, out var asset2))
            {
                mutableMediaAsset.ClosedCaptionsAsset = asset2;
                mutableMediaAsset.HasClosedCaptions = asset2 != null;
            }
        }
    }

    /// <summary>
    /// Returns false when nothing captionable is selected or there is no editor. This keeps the
    /// command visible in those cases.
    /// </summary>
    protected static bool HasClosedCaptions()
    {
        if (CommandConditions.IsSelected(MediaSelectionType.Audio))
        {
            return Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker)?.ClosedCaptionsAsset !=
                   null;
        }

        if (CommandConditions.IsSelected(MediaSelectionType.Video))
        {
            return Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker)?.ClosedCaptionsAsset !=
                   null;
        }

        return false;
    }
}
