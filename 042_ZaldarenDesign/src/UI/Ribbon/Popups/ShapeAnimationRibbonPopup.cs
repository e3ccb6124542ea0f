/*
 * Lists sixteen shape animations in a resizable popup gallery: exit animations or entrance
 * animations, depending on the constructor flag. The gallery is built on first opening. Every
 * opening then marks the button matching the AnimationContext's current animation of that kind.
 * Each button reports its selection through NotifyAnimationSelected, which raises
 * AnimationSelected.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Animations;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ShapeAnimationRibbonPopup : RibbonPopup
{
    private RibbonPopupGallery gallery;
    /// <summary>
    /// This flag is fixed at construction and chooses both the button content and which current
    /// animation is read.
    /// </summary>
    private readonly bool exit;

    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery
        {
            ViewportSize = new Size(364, 226)
        };

        this.Items.Add(this.gallery);
           
        this.ResizableGallery = this.gallery;
        this.ResizeType = PopupResizeType.All;
    }

    public RibbonPopupGallery Gallery => this.gallery;

    public event AnimationSelectedEventHandler AnimationSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnAnimationSelected(AnimationSelectedEventArgs e)
    {
        // The sender is always null; the chosen animation is carried in the event args.
        AnimationSelected?.Invoke(null, e);
    }

    internal void NotifyAnimationSelected(ShapeAnimation animation)
    {
        this.OnAnimationSelected(new AnimationSelectedEventArgs(animation));
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        this.PopulateGallery();
    }

    public void PopulateGallery()
    {
        if (this.gallery.Items.Count == 0)
        {
            this.LoadItems();
        }

        // This is a nullable value. If it is null, the lifted == below matches no button, not even
        // None, so every button ends up not current.
        ShapeAnimation? currentAnimation = this.exit ? Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeExitAnimation : Zaldaren.Design.UI.Ribbon.AnimationContext.ShapeEntranceAnimation;

        bool currentSelected = false;

        foreach (WidgetBase item in this.gallery.Items)
        {
            if (item is ShapeAnimationGalleryButton button)
            {
                // Only the first button that matches is marked Current; every later button is
                // cleared.
                if (!currentSelected)
                {
                    if (button.Animation == currentAnimation)
                    {
                        button.Current = true;
                        currentSelected = true;
                    }
                    else
                    {
                        button.Current = false;
                    }
                }
                else
                {
                    button.Current = false;
                }
            }
        }
    }

    private AnimationItem GetAnimationItem(ShapeAnimation animation)
    {
        // Exit and entrance items are built separately, so their image and text can differ for the
        // same animation.
        return this.exit ? AnimationItem.Exit(animation) : AnimationItem.Entrance(animation);
    }

    private void AddGalleryButton(ShapeAnimation animation)
    {
        this.gallery.Items.Add(new ShapeAnimationGalleryButton(this, GetAnimationItem(animation)));
    }

    private void LoadItems()
    {
        // The order of these calls is the display order, with None first.
        this.AddGalleryButton(ShapeAnimation.None);
        this.AddGalleryButton(ShapeAnimation.Fade);
        this.AddGalleryButton(ShapeAnimation.GrowShrink);
        this.AddGalleryButton(ShapeAnimation.Fly);
        this.AddGalleryButton(ShapeAnimation.Float);
        this.AddGalleryButton(ShapeAnimation.Split);
        this.AddGalleryButton(ShapeAnimation.Wipe);
        this.AddGalleryButton(ShapeAnimation.Shape);
        this.AddGalleryButton(ShapeAnimation.Wheel);
        this.AddGalleryButton(ShapeAnimation.RandomBars);
        this.AddGalleryButton(ShapeAnimation.Spin);
        this.AddGalleryButton(ShapeAnimation.SpinAndGrow);
        this.AddGalleryButton(ShapeAnimation.GrowAndTurn);
        this.AddGalleryButton(ShapeAnimation.Zoom);
        this.AddGalleryButton(ShapeAnimation.Swivel);
        this.AddGalleryButton(ShapeAnimation.Bounce);
    }

    /// <summary>
    /// When the flag is omitted, the popup lists entrance animations.
    /// </summary>
    public ShapeAnimationRibbonPopup(bool exit = false)
    {
        this.exit = exit;
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Nulling the field means a repeated Dispose call skips the gallery.
        if (disposing && this.gallery != null)
        {
            this.gallery.Dispose();
            this.gallery = null;
        }
    }
}
