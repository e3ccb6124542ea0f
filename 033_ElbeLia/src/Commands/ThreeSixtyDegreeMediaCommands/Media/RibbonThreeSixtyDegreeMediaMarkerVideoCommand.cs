/*
 * Provides the ribbon video button for the selected marker in the 360-degree media editor. It
 * builds on the file-based video command, and sets its label and enabled state from the selected
 * marker and the project's display language. It also supplies a drop-down popup listing the video
 * source commands. The popup is created on first access to Popup, rebuilt before every opening,
 * and disposed with the command. ConfirmReplace prompts the user only when the selected marker
 * already has a video.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    /// <summary>
    /// Command to insert a video
    /// </summary>
    public class RibbonThreeSixtyDegreeMediaMarkerVideoCommand : ThreeSixtyDegreeMediaMarkerVideoFromFileCommand, IRibbonPopupCommand
    {
        VideoRibbonPopup popup;

        /// <summary>
        /// True when a video can be replaced, or when the editor is in Default or InsertingMarker
        /// mode and the selected marker has a panel but no media asset. With no selected marker,
        /// both null fall-backs make the second branch false. Example: a marker with a panel and no
        /// asset in Default mode gives true.
        /// </summary>
        internal static bool AreRibbonCommandsEnabled => IsReplaceCommandEnabled || (CommandConditions.AreModeCommandsEnabled(
            CommandConditions.Requires.None, 
            ThreeSixtyDegreeMediaEditorMode.Default, 
            ThreeSixtyDegreeMediaEditorMode.InsertingMarker) && !(Editor.SelectedMarker?.HasMediaAsset() ?? false) && (Editor.SelectedMarker?.HasPanel ?? false));

        /// <summary>
        /// Returns true without a prompt when there is no video to replace; otherwise only a Yes
        /// answer lets the caller continue.
        /// </summary>
        internal static bool ConfirmReplace()
        {
            if (!IsReplaceCommandEnabled)
            {
                return true;
            }

            return MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.ReplaceVideoConfirmationText, Zaldaren.Design.Properties.Resources.ReplaceVideoConfirmationCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
        }

        /// <summary>
        /// The property pattern gives false when Editor or SelectedMarker is null, so no null check
        /// is needed first.
        /// </summary>
        internal static bool IsReplaceCommandEnabled => CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.None) && Editor?.SelectedMarker is { HasVideo: true };

        /// <inheritdoc />
        public override string Text
        {
            get
            {
                // Without the localization feature, the label is always the plain video label,
                // even for a marker that already has a video.
                if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.Localization))
                {
                    if (Editor?.SelectedMarker is { HasVideo: true })
                    {
                        var project = Project;
                        // Example: a multi-language project showing a non-primary language whose
                        // two-letter name is "de" gives the replace text followed by " (DE)" and a
                        // line break.
                        return project is not null && project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage() ? 
                            Zaldaren.Design.Properties.Resources.ReplaceVideoCommandText + " (" + project.Languages.DisplayLanguage.TwoLetterName.ToUpperInvariant() + ")\n" : Zaldaren.Design.Properties.Resources.ReplaceVideoCommandTextNewline;
                    }

                    return Zaldaren.Design.Properties.Resources.VideoNewLine;
                }
                else
                {
                    return Zaldaren.Design.Properties.Resources.VideoNewLine;
                }
            }
        }

        /// <inheritdoc />
        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.InsertMovieToolTip;

        // prevent base settings from overriding
        protected RibbonThreeSixtyDegreeMediaMarkerVideoCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Video);
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Set after base.OnUpdate so this rule replaces any enabled state the base class
            // computed.
            Enabled = AreRibbonCommandsEnabled;
        }

        /// <inheritdoc />
        public IRibbonPopup Popup => popup ??= new VideoRibbonPopup();

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The popup is released only on explicit disposal. Clearing the field lets a later
            // access to Popup create a new popup instead of returning a disposed one.
            base.Dispose(disposing);
            if (disposing && popup is not null)
            {
                popup.Dispose();
                popup = null;
            }
        }

        #region CUSTOM REGION

        /// <summary>
        /// Popup listing the content-library, file, media-library and revert-variant video
        /// commands, with a language heading when one applies.
        /// </summary>
        sealed class VideoRibbonPopup : RibbonPopup
        {

            /// <summary>
            /// Holds only the heading added by the latest rebuild; it is replaced on every rebuild
            /// that needs one.
            /// </summary>
            private RibbonLanguagePopupHeading languagePopupHeading;

            public VideoRibbonPopup()
            {
                InitializeComponent();
            }

            private void InitializeComponent()
            {
                PopulateMenu();
            }

            protected internal override void OnBeforePopup(BeforePopupEventArgs e)
            {
                // Clearing first keeps items from piling up on each opening, and lets the heading
                // follow the language currently displayed.
                Items.Clear();
                PopulateMenu();
            }

            private void PopulateMenu()
            {
                var project = Project;
                if (project is not null && project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage())
                {
                    languagePopupHeading = new RibbonLanguagePopupHeading();
                    Items.Add(languagePopupHeading);
                }

                var menu = new RibbonMenu();
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ThreeSixtyDegreeMediaMarkerVideoFromContentLibraryCommand>(), "", false));
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ThreeSixtyDegreeMediaMarkerVideoFromFileCommand>(), "", false));
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ThreeSixtyDegreeMediaMarkerVideoFromMediaLibraryCommand>(), "", false));
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ThreeSixtyDegreeMediaMarkerRevertVariantVideoCommand>(), "", false));
                Items.Add(menu);
            }
        }
        #endregion
    }
}
