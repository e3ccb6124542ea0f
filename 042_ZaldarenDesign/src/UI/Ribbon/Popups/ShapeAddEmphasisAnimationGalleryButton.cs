/*
 * A gallery button for one emphasis animation, with its image and text shown underneath. It is
 * enabled only when that emphasis type is not already shared by the selection. Choosing it reports
 * the type to its popup before base selection handling runs.
 */
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

internal sealed class ShapeAddEmphasisAnimationGalleryButton : RibbonGalleryButton
{
    private readonly AddEmphasisAnimationRibbonPopup popup;
    private readonly ShapeEmphasisAnimation emphasisType;

    public ShapeAddEmphasisAnimationGalleryButton(AddEmphasisAnimationRibbonPopup popup, ShapeEmphasisAnimation emphasisType)
    {
        this.popup = popup;
        this.emphasisType = emphasisType;

        // The stock image key comes from the attribute found for this emphasis type.
        this.Image = StockResources.GetSharedImage(ShapeAnimationAttribute.GetShapeMotionAnimation(emphasisType).LargeStockImage);

        this.Text = CommonUtils.GetLocalizedDescription(emphasisType);
        this.ToolTip = new SuperToolTip(CommonUtils.GetLocalizedDescription(emphasisType));

        // This is evaluated once, at construction. An empty list of common types gives true, so
        // the button is enabled.
        this.Enabled = Zaldaren.Design.UI.Ribbon.AnimationContext.GetCommonSelectedEmphasisAnimationTypes().All(selectedType => selectedType != emphasisType);

        this.InitializeComponent();
    }

    protected override Size MeasureContent()
    {
        return new Size(32 , 28); 
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // Padding is subtracted so that the size including padding stays 82×53. For example, 4
        // pixels of padding on each side gives a core of 74×45.
        return new Size(82 - this.Padding.Horizontal, 53 - this.Padding.Vertical); 
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        this.popup.NotifyEmphasisAnimationSelected(emphasisType);

        return base.OnSelected(e);
    }

    private void InitializeComponent()
    {
        this.ShowText = true;
        this.TextContentRelation =TextContentRelation.Underneath;
    }
}
