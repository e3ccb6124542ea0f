/*
 * Builds one sound menu: file, media library, record and text-to-speech commands, then an optional
 * AI audio submenu, a background-audio submenu and options. Dispose releases the menu and both
 * submenus.
 */
using System.Resources;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using static Zaldaren.Design.Properties.Resources;
using static Zaldaren.Resources.StockImages;
using static Zaldaren.Resources.StockResources;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class SoundRibbonPopup : RibbonPopup
{
    private RibbonMenu? menu;
    private RibbonMenu? backgroundAudioMenu;
    private RibbonMenu? aiAudioMenu;

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSoundFromFile"), "", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSoundFromMediaLibrary"), "", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSoundRecord"), "Record", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonTextToSpeechCommand>(), "Record", false));
        if (Features.AiAssistantSubscription.IsAvailable())
        {
            var ai = new RibbonMenuItem(AiAudioMenuItem) { GroupName = "Record" };
            ai.Image = GetSharedImage(Tts);
            aiAudioMenu = new RibbonMenu();
            aiAudioMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("InsertAiTts"), "", false));
            aiAudioMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ManageAiVoices"), "", false));

            aiAudioMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("InsertAiSfx"), "", false));

            ai.Items.Add(aiAudioMenu);
            menu.Items.Add(ai);
        }

        var background = new RibbonMenuItem(RibbonBackgroundAudioMenuItem);
        backgroundAudioMenu = new RibbonMenu();
        backgroundAudioMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonNoBackgroundAudioCommand>(), "NoBackgroundAudioGroup", false));
        backgroundAudioMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonCreateBackgroundAudioPlaylistCommand>(), "", false));

        background.Items.Add(backgroundAudioMenu);
        menu.Items.Add(background);
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonSoundOptions"), "Options", false));

        Items.Add(menu);
    }

    public SoundRibbonPopup()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
        {
            return;
        }

        menu?.Dispose();
        menu = null;

        backgroundAudioMenu?.Dispose();
        backgroundAudioMenu = null;

        aiAudioMenu?.Dispose();
        aiAudioMenu = null;
    }
}
