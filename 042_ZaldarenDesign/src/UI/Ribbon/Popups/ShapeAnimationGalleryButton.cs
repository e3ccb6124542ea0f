/*
 * A gallery button that shows one shape animation's image with its text underneath. When it is
 * selected, it passes that animation to its owning popup before base selection handling runs.
 */
using System.Drawing;
using Zaldaren.Design.Animations;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

internal sealed class ShapeAnimationGalleryButton :  RibbonGalleryButton
{
    private readonly ShapeAnimation animation;
    private readonly ShapeAnimationRibbonPopup popup;

    private void InitializeComponent()
    {
        this.ShowText = true;
        this.TextContentRelation = TextContentRelation.Underneath;
    }

    protected override Size MeasureContent()
    {
        return new Size(32, 32);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // The width is a fixed 82 whatever the padding; only the vertical padding is subtracted
        // from a 55 height.
        return new Size(82, 55 - this.Padding.Vertical);
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        this.popup.NotifyAnimationSelected(this.Animation);

        return base.OnSelected(e);
    }

    public ShapeAnimation Animation => this.animation;

    public ShapeAnimationRibbonPopup Popup => this.popup;

    public ShapeAnimationGalleryButton(ShapeAnimationRibbonPopup popup, AnimationItem animationItem)
    {
        this.InitializeComponent();
        this.popup = popup;
        // Nullable Value throws if the item carries no animation, so every item passed in must
        // have one.
        this.animation = animationItem.Animation.Value;
        this.Image = animationItem.Image;
        this.Text = animationItem.Text;
    }
}
