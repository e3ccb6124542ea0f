/*
 * Menu entry for sending to a mail recipient, shown with the mail-client stock image and texts
 * from resources. It is always visible and enabled whenever a project is loaded.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class SendToMailRecipientCommand : BaseCommand
{
    internal SendToMailRecipientCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.MailClient);
    }

    #region Command Members

    public override string Text
    {
        get { return Resources.SendToMailRecipientCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return Resources.SendToMailRecipientCommandToolTipTitle; }
    }

    protected override void OnExecute(params object[] values)
    {

    }

    protected override void OnUpdate()
    {
        // Enabled depends only on a project being open, with no check on view or selection.
        Enabled = HasProject;
        Visible = true;
    }
    #endregion
}
