/*
 * Manages the ribbon button for a 360-degree media marker's audio. It decides when the button is
 * enabled, picks its label, and supplies a dropdown popup that lists the audio sources. OnUpdate
 * copies AreRibbonCommandsEnabled into Enabled, and that check defers first to
 * IsReplaceCommandEnabled, so a marker that already has audio keeps the button active. The popup
 * is built on first read of Popup, refreshed before each opening, and disposed along with the
 * command.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Properties;

public class RibbonThreeSixtyDegreeMediaMarkerAudioCommand : ThreeSixtyDegreeMediaMarkerAudioFromFileCommand, IRibbonPopupCommand
{
    #region Private

    /// <summary>
    /// Null until Popup is first read, and null again after Dispose.
    /// </summary>
    private AudioRibbonPopup popup;

    #endregion

    #region Internal

    /// <summary>
    /// Any marker with audio enables the button. Otherwise the marker needs a panel and no image or
    /// video asset, and the editor must be in Default or InsertingMarker mode. No editor or no
    /// selection gives false.
    /// </summary>
    internal static bool AreRibbonCommandsEnabled
    {
        get
        {
            if (IsReplaceCommandEnabled)
            {
                return true;
            }

            var marker = ThreeSixtyDegreeMediaEditorAsyncCommand.Editor?.SelectedMarker;
            if (marker == null || !marker.HasPanel || marker.HasMediaAsset(MediaSelectionType.Image) ||
                marker.HasMediaAsset(MediaSelectionType.Video))
            {
                return false;
            }

            return CommandConditions.AreModeCommandsEnabled(CommandConditions.Requires.None,
                ThreeSixtyDegreeMediaEditorMode.Default, ThreeSixtyDegreeMediaEditorMode.InsertingMarker);
        }
        
    }

    /// <summary>
    /// A null editor or marker fails the pattern, so this is false.
    /// </summary>
    internal static bool IsReplaceCommandEnabled
    {
        get { return CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.None) && ThreeSixtyDegreeMediaEditorAsyncCommand.Editor?.SelectedMarker is { HasAudio: true }; }
    }


    /// <summary>
    /// Returns true without prompting when there is no audio to replace. Otherwise it returns true
    /// only if the user answers Yes to the warning.
    /// </summary>
    internal static bool ConfirmReplace()
    {
        if (!IsReplaceCommandEnabled)
        {
            return true;
        }

        return MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.ReplaceAudioConfirmationText, Zaldaren.Design.Properties.Resources.ReplaceAudioConfirmationCaption,
                   MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
    }
    
    #endregion

    #region Public

    #region Protected

    #region BaseCommand

    public override string Text
    {
        get
        {
            // With localization available and audio on the marker, a multi-language project
            // showing a non-primary language gets the formatted label with that language's name in
            // upper case. Other audio cases get the plain replace label. Everything else falls
            // through to the new-sound label.
            if (FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.Localization))
            {
                var marker = ThreeSixtyDegreeMediaEditorAsyncCommand.Editor?.SelectedMarker;
                if (marker is { HasAudio: true })
                {
                    var project = BaseCommand.Project;
                    if (project is { IsMultiLanguageProject: true } && 
                        !project.Languages.IsDisplayingPrimaryLanguage())
                    {
                        return string.Format(ElbeLia.Properties.Resources.ReplaceLanguageAudio,
                            BaseCommand.Project.Languages.DisplayLanguage.Name.ToUpper());
                    }
                
                    return ElbeLia.Properties.Resources.ReplaceAudio;
                }
            }

            return ElbeLia.Properties.Resources.SoundNewLine;
        }
    }

    public override string ToolTipTitle
    {
        get { return Zaldaren.Resources.Properties.Resources.InsertSoundToolTip; }
    }

    protected RibbonThreeSixtyDegreeMediaMarkerAudioCommand() : base()
    {
        Image = StockResources.GetSharedImage(StockImages.AudioLarge);
    }
    
    #endregion

    #region RibbonThreeSixtyDegreeMediaEditorCommand

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = AreRibbonCommandsEnabled;
    }

    #endregion

    #endregion
    #region IRibbonPopupItem

    public IRibbonPopup Popup
    {
        get { return popup ?? (popup = new AudioRibbonPopup()); }
    }

    #endregion

    #region IDisposable

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Only an explicit dispose releases the popup. Clearing the field lets a later Popup read
        // build a new instance rather than return a disposed one.
        if (!disposing || popup == null)
        {
            return;
        }

        popup.Dispose();
        popup = null;
    }

    #endregion

    #endregion

    #region AudioRibbonPopup

    private sealed class AudioRibbonPopup : RibbonPopup
    {
        #region Private

        private RibbonLanguagePopupHeading languagePopupHeading;

        #endregion

        public AudioRibbonPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The heading exists only when localization is available, which is why OnBeforePopup
        /// null-checks it. The AI command is added only with the subscription feature.
        /// </summary>
        private void InitializeComponent()
        {
            if (Zaldaren.Configuration.Features.Localization.IsAvailable())
            {
                languagePopupHeading = new RibbonLanguagePopupHeading();
                Items.Add(languagePopupHeading);
            }

            var editMenu = new RibbonMenu();
            editMenu.Items.Add(
                new RibbonMenuItem(
                    Command.GetCommand<ThreeSixtyDegreeMediaMarkerAudioFromFileCommand>(), ""
                    , false
                ));

            editMenu.Items.Add(
                new RibbonMenuItem(
                    Command.GetCommand<ThreeSixtyDegreeMediaMarkerAudioFromMediaLibraryCommand>(), ""
                    , false
                ));

            editMenu.Items.Add(
                new RibbonMenuItem(
                    Command.GetCommand<ThreeSixtyDegreeMediaMarkerAudioRecordCommand>(),
                    "Record"
                    , false
                ));

            editMenu.Items.Add(
                new RibbonMenuItem(
                    Command.GetCommand<ThreeSixtyDegreeMediaMarkerAudioTextToSpeechCommand>(),
                    "Record"
                    , false
                ));
          
            if (FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.AiAssistantSubscription))
            {
                editMenu.Items.Add(
                    new RibbonMenuItem(
                        Command.GetCommand<ThreeSixtyDegreeMediaMarkerAudioAiAudioCommand>(),
                        "Record"
                        , false
                    ));    
            }

            editMenu.Items.Add(
                new RibbonMenuItem(
                    Command.GetCommand<RibbonSoundOptionsCommand>(),
                    "Options"
                    , false
                ));


            Items.Add(editMenu);
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            
            if (languagePopupHeading != null)
            {
                // Shown only for multi-language projects that are displaying a non-primary
                // language.
                languagePopupHeading.Visible = BaseCommand.Project.IsMultiLanguageProject &&
                                               !BaseCommand.Project.Languages.IsDisplayingPrimaryLanguage();
            }

            foreach (object item in Items)
            {
                if (!(item is RibbonMenu))
                {
                    continue;
                }

                // Any item whose command is a RemoveVariantsAudioCommand has its children rebuilt
                // from that command's Menu on every opening.
                foreach (var menuItem in ((RibbonMenu) item).Items.OfType<RibbonMenuItem>().ToList())
                {
                    var command = menuItem.Command as RemoveVariantsAudioCommand;
                    if (command == null)
                    {
                        continue;
                    }

                    menuItem.Items.Clear();
                    menuItem.Items.Add(command.Menu);
                }
            }
        }
    }

    #endregion
}
