/*
 * Edits the alt text of the selected marker's button, image or video through
 * ThreeSixtyDegreeMediaAltTextDialog. OnExecute sends button selections to EditAltTextForButton
 * and everything else to EditAltTextForMedia. Both resolve a language that is null for
 * single-language projects or while the primary language is shown, and the display language
 * otherwise. They read and write per-language values only when that language is set. The media
 * path also edits a description and may copy the alt text onto the shared asset.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.View;
using Zaldaren.Resources;
using Zaldaren.Translation;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Windows.Forms;
using Zaldaren.Analytics;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    public sealed class RibbonThreeSixtyDegreeMediaAltTextCommand : ThreeSixtyDegreeMediaEditorCommand
    {
        public override string Text => Zaldaren.Design.Properties.Resources.TabAltText;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.AltTextTooltip;

        public RibbonThreeSixtyDegreeMediaAltTextCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.WebAccessibilityAltTextEmpty);
            Events |= ProjectEvent.ShapeSelectionChanged;
        }

        protected override void OnExecute(params object[] values)
        {
            // Any selection that is not a button goes to the media path, which treats non-image
            // media as video.
            if (Editor.Selection.MediaType == MediaSelectionType.Button)
            {
                EditAltTextForButton();
            }
            else
            {
                EditAltTextForMedia();
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Always visible. Enabled only while no media is showing and an image, video or button
            // is selected.
            Enabled = !CommandConditions.IsMediaShowing &&
                      (CommandConditions.IsSelected(MediaSelectionType.Image) ||
                       CommandConditions.IsSelected(MediaSelectionType.Video) ||
                       CommandConditions.IsSelected(MediaSelectionType.Button));
        }

        private static void EditAltTextForButton()
        {
            var button = Editor.SelectedMarker.Button;
            // A null language means the unlocalized fields are used for both reading and writing.
            ILanguage associatedLanguage = null;

            if (Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                associatedLanguage = Project.Languages.DisplayLanguage;
            }

            var previewAltText = associatedLanguage == null
                ? button.AltText
                : button.GetAltTextForLanguage(associatedLanguage);

            // Nothing changes unless the dialog closes with OK.
            using (var dialog = new ThreeSixtyDegreeMediaAltTextDialog(true)
                   {
                       PreviewAltText = previewAltText
                   })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (associatedLanguage == null)
                    {
                        button.AltText = dialog.PreviewAltText;
                    }
                    else
                    {
                        button.SetAltTextForLanguage(associatedLanguage, dialog.PreviewAltText);
                    }
                }
            }
        }

        private static void EditAltTextForMedia()
        {
            // Any selection that is not an image is taken to be video, so VideoAsset is read.
            IMarkerMediaAsset media = Editor.Selection.MediaType == MediaSelectionType.Image
                ? Editor.SelectedMarkerMedia.ImageAsset
                : Editor.SelectedMarkerMedia.VideoAsset;


            ILanguage associatedLanguage = null;

            if (Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                associatedLanguage = Project.Languages.DisplayLanguage;
            }

            var mediaAltText = associatedLanguage == null
                ? media.AltText
                : media.GetAltTextForLanguage(associatedLanguage);

            var mediaDescription = associatedLanguage == null
                ? media.MediaDescription
                : media.GetMediaDescriptionForLanguage(associatedLanguage);

            // Empty or whitespace marker values fall back to the asset's own alt text. The
            // description falls back the same way below.
            var previewAltText = string.IsNullOrWhiteSpace(mediaAltText)
                ? media.Asset.AltText
                : mediaAltText;

            var previewMediaDescription = string.IsNullOrWhiteSpace(mediaDescription)
                ? media.Asset.MediaDescription
                : mediaDescription;

            // The asset's alt text serves as the dialog default. A result equal to it is treated
            // as keeping the default.
            var defaultAltText = media.Asset.AltText;

            using (var dialog = new ThreeSixtyDegreeMediaAltTextDialog
                   {
                       DefaultPreviewAltText = defaultAltText,
                       PreviewAltText = previewAltText,
                       MediaDescription = previewMediaDescription
                   })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // When the user keeps the default, the marker value is stored as an empty
                    // string so that the next opening falls back to the asset text again. For
                    // example, with asset text "Beach" left unchanged, the marker alt text becomes
                    // "".
                    if (dialog.PreviewAltText != dialog.DefaultPreviewAltText)
                    {
                        if (associatedLanguage == null)
                        {
                            media.AltText = dialog.PreviewAltText;
                        }
                        else
                        {
                            media.SetAltTextForLanguage(associatedLanguage, dialog.PreviewAltText);
                        }
                    }
                    else if (associatedLanguage == null)
                    {
                        media.AltText = string.Empty;
                    }
                    else
                    {
                        media.SetAltTextForLanguage(associatedLanguage, string.Empty);
                    }

                    if (associatedLanguage == null)
                    {
                        // The description is written on every OK, even when it is unchanged.
                        media.MediaDescription = dialog.MediaDescription;
                    }
                    else
                    {
                        media.SetMediaDescriptionForLanguage(associatedLanguage, dialog.MediaDescription);
                    }

                    // In the unlocalized case, the entered text is also copied to the asset
                    // itself, but only if the asset already has alt text, is mutable and has
                    // exactly one consumer. With two consumers, the asset is left as is.
                    if (associatedLanguage == null && media.Asset.HasAltText && media.Asset.Consumers.Count == 1)
                    {
                        if (media.Asset is IMutableAsset mutableMediaAsset)
                        {
                            mutableMediaAsset.AltText = dialog.PreviewAltText;
                        }
                    }
                }
            }
        }
    }
}
