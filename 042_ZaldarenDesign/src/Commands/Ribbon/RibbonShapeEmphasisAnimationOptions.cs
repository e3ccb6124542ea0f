/*
 * A ribbon command that opens an options popup for the selected emphasis animation. It is enabled
 * only when that animation's info reports amount options or additional options. The popup is
 * created on first access through the null-coalescing expression and is disposed together with the
 * command.
 */
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonShapeEmphasisAnimationOptions : RibbonAnimationBase, IRibbonPopupCommand
{
    public override string Text => Properties.Resources.RibbonShapeEmphasisOptionsText;

    public override string ToolTipTitle => Properties.Resources.RibbonShapeEmphasisOptionsToolTipTitle;

    private RibbonPopup? popup;
    public IRibbonPopup Popup => this.popup ?? (this.popup = new EmphasisAnimationsOptionsPopup());

    internal RibbonShapeEmphasisAnimationOptions()
    {
        this.Image = StockResources.GetSharedImage(StockImages.SliderSettings);
        this.QuickAccessKey = "DM";
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (!disposing)
            return;
        this.popup?.Dispose();
        this.popup = null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // This is null when no emphasis type is selected, which leaves the command disabled.
        var emphasisAnimationInfo = AnimationContext.SelectedEmphasisAnimationType?.GetInfo();
        // Enabled is assigned outright here, replacing whatever base.OnUpdate set rather than
        // combining with it.
        this.Enabled = emphasisAnimationInfo is not null && (emphasisAnimationInfo.HasAmountOptions || emphasisAnimationInfo.HasAdditionalOptions);
    }
}
