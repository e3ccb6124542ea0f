/*
 * Arrange ribbon button for shapes, whose drop-down is an arrange popup created on first request
 * and disposed with the command. It is always visible, and enabled only while a slide is being
 * edited, no non-visual item is selected and the z-order can change.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Design.Commands;
using global::Zaldaren.Design.Commands.Ribbon;
using global::Zaldaren.Design.Properties;
using global::Zaldaren.Resources;
using global::Zaldaren.Windows.Forms.Commands;
using global::Zaldaren.Windows.Forms.Ribbon;

public class RibbonThreeSixtyMediaArrangeCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
{
    private RibbonPopup popup;

    /// <summary>
    /// Protected, so only derived types can construct it.
    /// </summary>
    protected RibbonThreeSixtyMediaArrangeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages._16x16_Arrange);
        QuickAccessKey = "G";
    }

    public override string Text => Resources.Arrange;

    public override string ToolTipTitle => global::Zaldaren.Resources.Properties.Resources.ArrangeToolTip;

    /// <summary>
    /// Lazy: the popup is built the first time Popup is read and reused afterwards.
    /// </summary>
    public IRibbonPopup Popup => popup ?? (popup = new RibbonArrangeDropdownPopup());

    protected override void OnUpdate()
    {
        Visible = true;

        Enabled = EditingSlide &&
            !Zaldaren.Design.UI.Ribbon.FormatterContext.NonVisualIsSelected &&
            Zaldaren.Design.UI.Ribbon.FormatterContext.CanChangeZOrder;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
