/*
 * Find and replace ribbon button with a lazily created popup. Executing it runs the find text
 * command, looked up by name, with the same arguments.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Properties;

public sealed class RibbonFindReplaceCommand : BaseCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;

    public override string Text => Resources.FindReplace;

    public override string ToolTipTitle => Resources.FindAndReplaceTooltip;

    public IRibbonPopup Popup => popup ??= new FindReplacePopup();

    internal RibbonFindReplaceCommand() => Image = StockResources.GetSharedImage(StockImages.FindAndReplace);

    protected override void OnExecute(params object[] values) => Command.GetCommand(RibbonFindTextCommand.CommandName).Execute(values);

    protected override void OnUpdate()
    {
        Visible = true;
        // Always visible, but enabled only in the composition, shape designer and share views,
        // which are the same views the find text command uses.
        Enabled = View == CurrentView.Composition || View == CurrentView.ShapeDesigner || View == CurrentView.Share;
    }
}
