using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides the command to configure the options of the exit animation
/// </summary>
public sealed class RibbonShapeExitOptions : RibbonAnimationBase, IRibbonPopupCommand
{
    private RibbonPopup popup;

    internal RibbonShapeExitOptions()
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.UnitStar);
        QuickAccessKey = "DX";
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.RibbonShapeEntranceOptionsText;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Properties.Resources.RibbonShapeExitOptionsToolTipTitle;

    /// <summary>
    /// Called when executing this instance.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Called when updating this instance.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Bounce has options only when the shape supports exit animation by first level; any other
        // real animation always has options, while none or null disables the command.
        Enabled = Enabled && AnimationContext.ShapeSupportsExitAnimation &&
                  (AnimationContext.ShapeExitAnimation is ShapeAnimation.Bounce &&
                   AnimationContext.ShapeSupportsExitAnimationByFirstLevel || AnimationContext.ShapeExitAnimation
                      is not (null or ShapeAnimation.None or ShapeAnimation.Bounce));
    }

    /// <summary>
    /// Gets the popup instance
    /// </summary>
    /// <value>The popup.</value>
    public IRibbonPopup Popup => popup ??= new AnimationOptionsRibbonPopup(true);

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        popup?.Dispose();
        popup = null;
    }
}
