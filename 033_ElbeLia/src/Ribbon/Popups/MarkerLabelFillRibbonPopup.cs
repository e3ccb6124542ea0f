/*
 * Adapts the generic shape-fill ribbon popup to the fill of a marker's label. It drops the picture
 * and texture fill entries and shrinks the gradient gallery. It answers the base hooks with
 * marker-label command names, the label's fill colour and a gradient filter. Each popup selects
 * the marker label before the base handling runs.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using System.Drawing;

namespace ElbeLia.Ribbon.Popups;

public sealed class MarkerLabelFillRibbonPopup : ShapeFillRibbonPopup
{
    protected override void InitializeComponent()
    {
        base.InitializeComponent();
        this.Menu.Items.Remove(this.PictureFillMenuItem);
        this.Menu.Items.Remove(this.TextureFillMenuItem);
        this.GradientGallery.ViewportSize = new Size(222, 280);
    }

    protected override ICommand GetFillColorNoneCommandInstance()
    {
        return Command.GetCommand("MarkerLabelFillColorNone");
    }

    protected override ICommand GetMoreFillColorsCommandInstance()
    {
        return Command.GetCommand("MoreLabelFillColors");
    }

    protected override ICommand GetEyeDropperCommandInstance()
    {
        return Command.GetCommand("EyeDropperMarkerLabelFillColor");
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        exFormatterContext.SelectMarkerLabel();
        base.OnBeforePopup(e);
    }

    protected override Zaldaren.Design.ThemeColor GetCurrentColor()
    {
        return exFormatterContext.MarkerLabelFillColor;
    }

    protected override bool IsGradientSupported(GradientType gradientType)
    {
        // Only linear and radial (centred) gradients are accepted; every other gradient type is
        // reported as unsupported.
        return (gradientType == GradientType.Linear || gradientType == GradientType.Radial);
    }

    /// <summary>
    /// The one-argument form turns live preview on. Both forms pass false as the base's third
    /// argument.
    /// </summary>
    public MarkerLabelFillRibbonPopup(string context) : base(context, true, false)
    {

    }
    public MarkerLabelFillRibbonPopup(string context, bool supportLivePreview) : base(context, supportLivePreview, false)
    {

    }
}
