/*
 * Runs product activation for the main form's licensee through the shared Licensor. It then calls
 * Command.NotifyLicenseStateChanged, and it stays visible and enabled with no shortcut.
 */
using static Zaldaren.Licensing.Instances;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands;

public sealed class ActivateProductCommand : BaseCommand
{
    #region Construction

    internal ActivateProductCommand()
    {
        Shortcut = Shortcut.None;
    }

    #endregion

    #region Properties

    public override string Text
    {
        get { return Properties.Resources.ActivateProductCommandText; }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Properties.Resources.ActivateProductCommandToolTipTitle;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
        Zaldaren.Licensing.Instances.Licensor.Activate(MainForm, MainForm.Licensee);
        // The notification is sent after Activate returns, so anything it triggers sees the state
        // that activation left behind.
        Command.NotifyLicenseStateChanged();
    }

    protected override void OnUpdate()
    {
        // Availability does not depend on the current license state; each update sets both flags
        // to true.
        Enabled = true;
        Visible = true;
    }

    #endregion
}
