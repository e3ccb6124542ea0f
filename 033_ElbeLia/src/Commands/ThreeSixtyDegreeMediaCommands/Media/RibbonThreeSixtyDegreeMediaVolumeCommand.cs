/*
 * Provides a ribbon volume button whose work is done entirely through its popup. The popup is
 * created on first access to Popup, and its handlers are attached at that moment. Before each
 * opening, the popup is filled with the editor's current volume for the current media selection
 * type. A chosen volume is applied asynchronously to that selection type.
 */
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    public sealed class RibbonThreeSixtyDegreeMediaVolumeCommand : ThreeSixtyDegreeMediaEditorCommand, IRibbonPopupCommand
    {
        /// <inheritdoc />
        public override string Text => Zaldaren.Design.Properties.Resources.VolumeNewLine;

        /// <inheritdoc />
        public override string ToolTipTitle => CommandConditions.IsLastSelected(MediaSelectionType.Audio) ? 
            Zaldaren.Resources.Properties.Resources.SoundVolumeToolTip : Zaldaren.Resources.Properties.Resources.MovieVolumeToolTip;

        public RibbonThreeSixtyDegreeMediaVolumeCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Speaker);
            Enabled = true;
            Visible = true;
            QuickAccessKey = "V";
            Events |= ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeSelectionChanged;
        }

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            /* contents of this method never invoked due to popup menu */
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            base.OnUpdate();

            Visible = true;
            // Enabled when either requirement set is met, with or without a media selection.
            Enabled = CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.None) || 
                      CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsMediaSelected);
        }

        /// <summary>
        /// The selection type is read when the volume is chosen, so the volume goes to whatever
        /// media is selected at that moment.
        /// </summary>
        private async static void OnSoundVolumeSelected(object sender, SoundVolumeEventArgs e)
        {
            await Editor.SetVolumeAsync(CommandConditions.MediaSelectionType, e.Volume).ConfigureAwait(true);
        }

        static void OnBeforePopup(object sender, BeforePopupEventArgs e)
        {
            if (sender is SoundVolumeRibbonPopup menu)
            {
                // The volume is read fresh on every opening, so the popup reflects changes made
                // elsewhere since the last opening.
                var volume = Editor.GetVolume(CommandConditions.MediaSelectionType);
                menu.PopulateMenu(volume);
            }
        }

        /// <inheritdoc />
        public IRibbonPopup Popup
        {
            get
            {
                if (popup is null)
                {
                    popup = new SoundVolumeRibbonPopup();
                    // The handlers are static, so the subscriptions keep no reference to this
                    // command instance. They are attached only once for each popup, because the
                    // popup is built only while the field is null.
                    popup.BeforePopup += OnBeforePopup;
                    popup.SoundVolumeSelected += OnSoundVolumeSelected;
                }

                return popup;
            }
        }

        SoundVolumeRibbonPopup popup;

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Clearing the field after disposal makes the next access to Popup build a new popup
            // with its handlers attached again.
            if (disposing)
            {
                popup?.Dispose();
                popup = null;
            }
        }
    }
}
