/*
 * Ribbon command labelled "Export Assets" that listens to no project events and does nothing when
 * executed. Each update enables it but keeps it hidden.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;

public sealed class RibbonExportAssetsCommand : BaseCommand
{
    private RibbonExportAssetsCommand()
    {
        Events = ProjectEvent.None;
    }

    public override string Text
    {
        get { return "Export Assets"; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = false;
    }
}
