/*
 * A ribbon command whose popup lists emphasis animations and adds the chosen one to the selected
 * shape through AnimationContext. The popup is created on first access. Dispose detaches its
 * selection handler before disposing it. OnUpdate keeps the base class's enabled decision and also
 * requires that the shape supports emphasis animation.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEmphasisAnimation : RibbonAnimationBase, IRibbonPopupCommand
{
    public override string Text => Properties.Resources.RibbonShapeEmphasisAnimationText;

    public override string ToolTipTitle => Properties.Resources.RibbonShapeEmphasisAnimationToolTipTitle;

    private AddEmphasisAnimationRibbonPopup? popup;
    public IRibbonPopup Popup
    {
        get
        {
            if (this.popup is null)
            {
                this.popup = new AddEmphasisAnimationRibbonPopup();
                this.popup.EmphasisAnimationSelected += this.Popup_EmphasisAnimationSelected;
            }
            return this.popup;
        }
    }

    public RibbonShapeEmphasisAnimation()
    {
        this.Image = StockResources.GetSharedImage(StockImages.ArrowClockwise);
        this.QuickAccessKey = "E";
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && this.popup is not null)
        {
            this.popup.EmphasisAnimationSelected -= this.Popup_EmphasisAnimationSelected;
            this.popup.Dispose();
            this.popup = null;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The base OnUpdate sets Enabled first, and this line can only narrow it, turning it off
        // when the shape cannot take an emphasis animation.
        this.Enabled = this.Enabled && AnimationContext.ShapeSupportsEmphasisAnimation;
    }

    private void Popup_EmphasisAnimationSelected(object sender, ShapeEmphasisAnimationSelectedEventArgs e)
    {
        // A selection that carries no emphasis type is ignored and adds nothing.
        if (e.EmphasisType is null)
            return;
        AnimationContext.AddEmphasisAnimation(e.EmphasisType.Value);
    }
}
