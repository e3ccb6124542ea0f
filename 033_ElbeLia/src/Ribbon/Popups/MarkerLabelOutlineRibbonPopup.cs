/*
 * Adapts the generic shape-outline ribbon popup to the outline of a marker's label. The menu loses
 * its dashes entry, and the weights submenu loses its weight menu. The base hooks get marker-label
 * command names, and the label's outline colour and line weight are read from the formatter
 * context. Each popup selects the marker label before the base handling runs.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Ribbon.Popups;

public sealed class MarkerLabelOutlineRibbonPopup : ShapeOutlineRibbonPopup
{
    protected override void InitializeComponent()
    {
        base.InitializeComponent();
        this.Menu.Items.Remove(this.DashesMenuItem);
        this.WeightsMenuItem.Items.Remove(this.WeightMenu);
    }

    protected override ICommand GetOutlineColorNoneCommandInstance()
    {
        return Command.GetCommand("MarkerLabelOutlineColorNone");
    }

    protected override ICommand GetMoreOutlineColorsCommandInstance()
    {
        return Command.GetCommand("MoreLabelOutlineColors");
    }

    protected override ICommand GetEyeDropperCommandInstance()
    {
        return Command.GetCommand("EyeDropperMarkerLabelOutlineColor");
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        exFormatterContext.SelectMarkerLabel();
        base.OnBeforePopup(e);
    }

    protected override Zaldaren.Design.ThemeColor GetCurrentColor()
    {
        return exFormatterContext.MarkerLabelOutlineColor;
    }

    protected override float GetCurrentWeight()
    {
        return exFormatterContext.MarkerLabelLineWeight;
    }

    public MarkerLabelOutlineRibbonPopup(string context) : base(context, true, false)
    {

    }
    public MarkerLabelOutlineRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview, false)
    {

    }
}
