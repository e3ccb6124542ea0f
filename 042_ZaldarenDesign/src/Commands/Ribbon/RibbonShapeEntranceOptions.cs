/*
 * A ribbon command that opens the options popup for the selected shape's entrance animation. The
 * popup is created with ??= on first access and disposed together with the command. The command is
 * enabled only when the base class allows it, the shape supports entrance animations, an animation
 * other than None is set, and, for Bounce, the shape also supports entrance by first level.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEntranceOptions : RibbonAnimationBase, IRibbonPopupCommand
{
    internal RibbonShapeEntranceOptions()
    {
        this.Image = StockResources.GetSharedImage(StockImages.SliderSettings);
        this.QuickAccessKey = "DE";
    }

    public override string Text => Properties.Resources.RibbonShapeEntranceOptionsText;
    public override string ToolTipTitle => Properties.Resources.RibbonShapeEntranceOptionsToolTipTitle;

    protected override void OnExecute(params object?[] values)
    { }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The pattern is { } animation both rejects null and binds the value. A Bounce animation
        // stays disabled unless ShapeSupportsEntranceAnimationByFirstLevel is true, while any
        // other non-None animation needs no such check.
        this.Enabled = this.Enabled &&
            AnimationContext.ShapeSupportsEntranceAnimation &&
            AnimationContext.ShapeEntranceAnimation is { } animation && animation != ShapeAnimation.None &&
            (animation != ShapeAnimation.Bounce || AnimationContext.ShapeSupportsEntranceAnimationByFirstLevel);
    }

    private AnimationOptionsRibbonPopup? popup;
    public IRibbonPopup Popup
    {
        get => this.popup ??= new AnimationOptionsRibbonPopup(false);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }
    }
}
