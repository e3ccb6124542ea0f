namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;

/// <summary>
/// Media drop-down for the question form: picture, video, AI image when subscribed, then remove.
/// </summary>
internal sealed class FormViewMediaRibbonPopup : RibbonPopup
{
    public RibbonMenu Menu => menu;

    private RibbonMenu? menu;

    public FormViewMediaRibbonPopup() => InitializeComponent();

    private void InitializeComponent()
    {
        menu = new ();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewAddPictureMenuItemCommand>()));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewAddVideoCommand>()));

        if (Features.AiAssistantSubscription.IsAvailable())
        {
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<FormViewAddAiImageCommand>()));
        }

        var removeItem = new RibbonMenuItem(Command.GetCommand<FormViewRemoveMediaCommand>())
        {
            GroupName = " ",
        };

        menu.Items.Add(removeItem);

        Items.Add(menu);
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    public void PopulateMenu()
    {
    }

    /// <summary>
    /// The menu is disposed only on explicit disposal and cleared so a second Dispose does nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && menu is not null)
        {
            menu.Dispose();
            menu = null;
        }
    }
}
