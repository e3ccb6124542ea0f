/*
 * Menu entry labelled "Send To", with a title and tooltip from resources. OnUpdate keeps it hidden
 * and disabled in every state.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class SendToCommand : BaseCommand
{
    internal SendToCommand()
    {

    }

    #region Command Members

    public override string Text
    {
        get { return Resources.SendToCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return Resources.SendToCommandToolTipTitle; }
    }

    protected override void OnExecute(params object[] values)
    {

    }

    protected override void OnUpdate()
    {
        // Both flags are set to false on every update, whatever the project state.
        Enabled = false;
        Visible = false;
    }
    #endregion
}
