/*
 * Has the licensor ask the user to accept the licence agreement, with the main form as owner. The
 * command has no caption or tooltip title, and its update step does nothing.
 */
using static Zaldaren.Licensing.Instances;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Licensing.Internal.Subscription;

namespace Zaldaren.Design.Commands;

public sealed class EnforceEulaAcceptanceCommand : BaseCommand
{
    public override string Text
    {
        get { return string.Empty; }
    }

    public override string? ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnUpdate() {}

    protected override void OnExecute(params object?[]?values)
    {
        Zaldaren.Licensing.Instances.Licensor.AcceptEula(MainForm);
    }
}
