/*
 * A single emphasis-animation choice in the ribbon gallery, showing the animation's stock image
 * above its localized description. When chosen, it reports its animation type back to the owning
 * gallery.
 */
using System.Drawing;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Animations;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

internal sealed class EmphasisAnimationGalleryButton : RibbonGalleryButton
{
    private readonly EmphasisAnimationsGallery gallery;

    internal ShapeEmphasisAnimation EmphasisType
    {
        get;
    }

    public EmphasisAnimationGalleryButton(EmphasisAnimationsGallery gallery, ShapeEmphasisAnimation emphasisType)
    {
        this.gallery = gallery;
        EmphasisType = emphasisType;                 
        // The image comes from the LargeStockImage named in the animation's attribute data,
        // resolved through the shared stock resources.
        Image = StockResources.GetSharedImage(ShapeAnimationAttribute.GetShapeMotionAnimation(emphasisType).LargeStockImage);
        Text = CommonUtils.GetLocalizedDescription(emphasisType);

        ToolTip = new SuperToolTip(CommonUtils.GetLocalizedDescription(emphasisType));        

        InitializeComponent();
    }

    protected override Size MeasureContent()
    {
        return new Size(32, 28);
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // The gallery is told first, so it can update every button's Current state and raise its
        // event before the base selection handling runs.
        gallery.NotifyAnimationSelected(EmphasisType);
        return base.OnSelected(e);
    }

    private void InitializeComponent()
    {
        ShowText = true;
        TextContentRelation = TextContentRelation.ImageAboveText;
        MinimumSize = new Size(54 - Padding.Horizontal, 58 - Padding.Vertical);
    }
}
