/*
 * An icon-only ribbon button (its Text is empty) that removes the selected emphasis animation
 * type, enabled whenever AnimationContext reports that the type can be removed.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEmphasisDelete : RibbonAnimationBase
{
    public override string Text => string.Empty;
    public override string ToolTipTitle => Properties.Resources.RibbonShapeEmphasisDeleteToolTipTitle;

    public RibbonShapeEmphasisDelete()
    {
        this.Image = StockResources.GetSharedImage(StockImages.DismissCircle);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // This assignment replaces the Enabled value that base.OnUpdate set.
        this.Enabled = Zaldaren.Design.UI.Ribbon.AnimationContext.CanRemoveSelectedEmphasisAnimationType;
    }

    protected override void OnExecute(params object[] values)
    {
        Zaldaren.Design.UI.Ribbon.AnimationContext.RemoveSelectedEmphasisAnimationType();
    }
}
