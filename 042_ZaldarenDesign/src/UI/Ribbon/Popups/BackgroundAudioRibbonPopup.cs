/*
 * Popup with a single menu of background audio commands (no audio, create playlist, sound
 * options), built once in the constructor and disposed with the popup.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    internal sealed class BackgroundAudioRibbonPopup : RibbonPopup
    {
        private RibbonMenu menu;
        public BackgroundAudioRibbonPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                menu?.Dispose();
                menu = null;
            }
        }
        
        private void InitializeComponent()
        {
            this.menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonNoBackgroundAudioCommand>(), "NoBackgroundAudioGroup"));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonCreateBackgroundAudioPlaylistCommand>(), ""));

            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSoundOptions"), "OptionsGroup"));

            Items.Add(menu);
        }

    }
}
