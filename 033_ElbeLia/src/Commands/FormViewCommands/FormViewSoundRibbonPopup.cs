namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Configuration;
using ElbeLia.Commands.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Sound drop-down for the question form; the AI audio submenu is added only with an AI
/// subscription.
/// </summary>
internal sealed class FormViewSoundRibbonPopup : RibbonPopup
{
    public RibbonMenu Menu => menu;

    private RibbonMenu? menu;
    private RibbonMenuItem? aiAudioItem;
    private RibbonMenu? aiAudioMenu;

    public FormViewSoundRibbonPopup() => InitializeComponent();

    private void InitializeComponent()
    {
        menu = new();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewImportSoundCommand>()));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewRecordMicCommand>()));

        if (Features.AiAssistantSubscription.IsAvailable())
        {
            aiAudioItem = new RibbonMenuItem(Resources.AiAudioMenuItem)
            {
                Image = StockResources.GetSharedImage(StockImages.AiOrb_24)
            };

            aiAudioMenu = new RibbonMenu
            {
                Items =
                {
                    new RibbonMenuItem(Command.GetCommand<FormViewInsertAiTtsCommand>()),
                    new RibbonMenuItem(Command.GetCommand<FormViewManageAiVoicesCommand>()),
                    new RibbonMenuItem(Command.GetCommand<FormViewInsertAiSfxCommand>())
                }
            };

            aiAudioItem.Items.Add(aiAudioMenu);
            menu.Items.Add(aiAudioItem);
        }

        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewPlaySoundCommand>()));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewEditSoundCommand>()));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewRemoveSoundCommand>()));

        Items.Add(menu);
    }

    /// <summary>
    /// Visibility is refreshed each time the popup opens because the sound can change between
    /// opens.
    /// </summary>
    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    public void PopulateMenu()
    {
        if (aiAudioItem is not null)
        {
            // AI audio adds a new sound, so it is hidden once the question already has one.
            aiAudioItem.Visible = !RibbonFormViewSoundCommand.HasSound;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
        {
            return;
        }

        // Items are nulled after disposal so a repeated Dispose does nothing.
        menu?.Dispose();
        menu = null;

        aiAudioMenu?.Dispose();
        aiAudioMenu = null;
    }
}
