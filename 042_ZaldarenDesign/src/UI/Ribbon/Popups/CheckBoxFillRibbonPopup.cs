/*
 * Check-box fill popup: it reuses the shape fill popup but strips the gradient, picture and
 * texture entries. It uses check-box-specific commands and current colour, and allows only linear
 * and rectangular gradients.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class CheckBoxFillRibbonPopup : ShapeFillRibbonPopup
{
    protected override void InitializeComponent ()
    {
        base.InitializeComponent ();
        // Removal has to follow base.InitializeComponent, which creates these items.
        this.Menu.Items.Remove (this.GradientFillMenuItem);
        this.Menu.Items.Remove (this.PictureFillMenuItem);
        this.Menu.Items.Remove (this.TextureFillMenuItem);
        // Sets the gradient gallery's viewport to 222x280.
        this.GradientGallery.ViewportSize = new Size (222, 280);
    }

    protected override ICommand GetFillColorNoneCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.CheckBoxFillColorNone));
    }

    protected override ICommand GetMoreFillColorsCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.MoreCheckBoxFillColors));
    }

    protected override ICommand GetEyeDropperCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.EyeDropperCheckBoxFillColor));
    }

    /// <summary>
    /// The fill colour shown as current comes from the check-box fill, not the shape fill.
    /// </summary>
    protected override ThemeColor GetCurrentColor ()
    {
        return FormatterContext.CheckBoxFillColor;
    }

    /// <summary>
    /// Any gradient type other than these two reports false.
    /// </summary>
    protected override bool IsGradientSupported (GradientType gradientType)
    {
        return gradientType == GradientType.Linear || gradientType == GradientType.Rectangular;
    }

    #region Creation and Cleanup

    /// <summary>
    /// The single-argument form turns live preview on.
    /// </summary>
    public CheckBoxFillRibbonPopup (string context) : this (context, true) {}
    public CheckBoxFillRibbonPopup (string context, bool supportLivePreview) : base (context, supportLivePreview) {}

    #endregion
}
