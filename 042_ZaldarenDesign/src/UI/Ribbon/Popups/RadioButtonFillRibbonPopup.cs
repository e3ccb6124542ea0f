/*
 * A fill popup for radio buttons, built on the shape fill popup. The menu keeps only solid colours
 * and gradients: the gradient, picture and texture items are removed. Gradients are limited to
 * linear and radial. The none, more-colours and eyedropper actions map to radio-button commands
 * looked up by name, and the current colour comes from FormatterContext.RadioButtonFillColor.
 */
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class RadioButtonFillRibbonPopup : ShapeFillRibbonPopup
{
    /// <summary>
    /// Live preview is on by default.
    /// </summary>
    public RadioButtonFillRibbonPopup(string context)
        : base(context, true, false)
    {

    }

    public RadioButtonFillRibbonPopup(string context, bool supportLivePreview)
        : base(context, supportLivePreview, false)
    {

    }
     
    protected override void InitializeComponent() {
        base.InitializeComponent();
        this.Menu.Items.Remove(this.GradientFillMenuItem);
        this.Menu.Items.Remove(this.PictureFillMenuItem);
        this.Menu.Items.Remove(this.TextureFillMenuItem);
        this.GradientGallery.ViewportSize = new System.Drawing.Size(222, 280);

    }

    protected override ICommand GetFillColorNoneCommandInstance() {
        return Zaldaren.Design.Commands.Command.GetCommand("RadioButtonFillColorNone");
    }

    protected override ICommand GetMoreFillColorsCommandInstance() {
        return Design.Commands.Command.GetCommand("MoreRadioButtonFillColors");
    }

    protected override ICommand GetEyeDropperCommandInstance() {
        return Zaldaren.Design.Commands.Command.GetCommand("EyeDropperRadioButtonFillColor");
    }
    protected override Zaldaren.Design.ThemeColor GetCurrentColor() {
        return FormatterContext.RadioButtonFillColor;
    }

    /// <summary>
    /// Other gradient types are reported as unsupported, so only linear and radial count as
    /// available.
    /// </summary>
    protected override bool IsGradientSupported(GradientType gradientType) { return gradientType == GradientType.Linear || gradientType == GradientType.Radial; }
         
}
