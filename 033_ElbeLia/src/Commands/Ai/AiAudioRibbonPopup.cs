/*
 * Ribbon popup holding one menu with three command entries: insert text-to-speech, manage voices
 * and insert sound effects. The popup creates that menu and disposes of it itself.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.Ai;

public sealed class AiAudioRibbonPopup : RibbonPopup
{
    private readonly RibbonMenu menu;

    public AiAudioRibbonPopup()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertAiTtsCommand>(), "", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ManageAiVoicesCommand>(), "", false));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertAiSfxCommand>(), "", false));
        Items.Add(menu);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The menu is released only on explicit disposal, after the base popup.
        if (!disposing)
        {
            return;
        }

        menu.Dispose();
    }
}
