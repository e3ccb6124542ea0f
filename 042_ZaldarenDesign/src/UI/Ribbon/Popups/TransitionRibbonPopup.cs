/*
 * Shows a vertically resizable popup gallery of slide transition buttons under two headings, and
 * raises TransitionSelected when a transition is reported through ITransitionGallery. Each time
 * the popup is about to open, the gallery is filled, the button for the current transition is
 * marked, and the viewport is widened to fit a parent ribbon gallery. The SupportWipes flag
 * follows whether the current slide is an ISlide. Changing that flag clears the items, so the next
 * fill rebuilds the list with or without Push and Uncover.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class TransitionRibbonPopup : RibbonPopup, ITransitionGallery
{
    public TransitionRibbonPopup()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery();
        base.Items.Add(this.gallery);
        ((Gallery)(this.gallery)).ViewportSize = new System.Drawing.Size(280, 366);
        this.ResizableGallery = this.gallery;
        this.ResizeType = PopupResizeType.Vertical;
    }

    protected override void Dispose(bool disposing)
    {
        // The field is nulled after disposal so that a second Dispose call skips the gallery.
        base.Dispose(disposing);

        if (disposing && this.gallery is not null)
        {
            this.gallery.Dispose();
            this.gallery = null;
        }
    }

    public RibbonPopupGallery Gallery { get { return this.gallery; } }

    /// <summary>
    /// Occurs when a button is selected.
    /// </summary>
    public event TransitionSelectedEventHandler? TransitionSelected;

    /// <summary>
    /// Called when [transition selected].
    /// </summary>
    /// <param name="e">The <see cref="TransitionSelectedEventArgs"/> instance containing the event data.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnTransitionSelected(TransitionSelectedEventArgs e)
    {
        if (this.TransitionSelected != null)
        {
            // The sender is always null, so handlers must read the chosen transition from e.
            this.TransitionSelected(null, e);
        }
    }

    /// <summary>
    /// This is reachable only through an ITransitionGallery reference, and it wraps the transition
    /// in event args before raising the event.
    /// </summary>
    void ITransitionGallery.NotifyTransitionSelected(SlideTransition transition)
    {
        this.OnTransitionSelected(new TransitionSelectedEventArgs(transition));
    }

    private bool _supportswipes = true;

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);

        // Filling first means the items match the current slide every time the popup opens.
        this.PopulateGallery();

        var popupHost = base.PopupHost;

        if (popupHost != null)
        {
            if (popupHost.ParentItem is Zaldaren.Ribbon.Items.Containers.RibbonGallery gallery)
            {
                // The minimum width is the parent gallery width minus the host width, and the
                // height is kept. For example, a parent 400 wide with a host 120 wide gives 280.
                base.MinimumViewportSize = new System.Drawing.Size(gallery.Bounds.Width - popupHost.Bounds.Width, base.MinimumViewportSize.Height);

                // The gallery viewport takes that same width, and its height stays unchanged.
                this.gallery.ViewportSize = new System.Drawing.Size(base.MinimumViewportSize.Width, this.gallery.ViewportSize.Height);
            }
        }
    }

    private bool SupportWipes
    {
        get { return _supportswipes; }
        set
        {
            // Clearing only on a real change keeps the existing buttons when repeated opens see
            // the same kind of slide.
            if (_supportswipes != value)
            {
                _supportswipes = value;
                gallery.Items.Clear();
            }
        }
    }

    private void AddGalleryButton(SlideTransition transition)
    {
        gallery.Items.Add(new TransitionGalleryButton(this, transition));
    }

    public void PopulateGallery()
    {
        var slide = ProjectProvider.CurrentSlideBase;
        // With no current slide, the previous SupportWipes value stands.
        if (slide != null)
        {
            this.SupportWipes = slide is ISlide;
        }

        // Buttons are built only when the list is empty, which is on the first open or after
        // SupportWipes cleared it.
        if (gallery.Items.Count == 0)
        {
            using (_ = new WaitCursor())
            {
                gallery.Items.Add(new RibbonPopupHeading(Resources.PopupHeadingSubtle));

                AddGalleryButton(SlideTransition.None);
                AddGalleryButton(SlideTransition.Morph);
                AddGalleryButton(SlideTransition.Fade);
                // Push here, and Uncover below, are added only when the slide is an ISlide.
                if (this.SupportWipes)
                {
                    AddGalleryButton(SlideTransition.Push);
                }
                AddGalleryButton(SlideTransition.Split);
                AddGalleryButton(SlideTransition.RandomBars);
                AddGalleryButton(SlideTransition.ShapeCircle);
                AddGalleryButton(SlideTransition.ShapeDiamond);
                AddGalleryButton(SlideTransition.ShapePlus);
                AddGalleryButton(SlideTransition.ShapeIn);
                AddGalleryButton(SlideTransition.ShapeOut);
                if (this.SupportWipes)
                {
                    AddGalleryButton(SlideTransition.Uncover);
                }
                AddGalleryButton(SlideTransition.Cover);
                AddGalleryButton(SlideTransition.Newsflash);
                
                gallery.Items.Add(new RibbonPopupHeading(Resources.PopupHeadingExciting));

                AddGalleryButton(SlideTransition.Dissolve);
                AddGalleryButton(SlideTransition.Checkerboard);
                AddGalleryButton(SlideTransition.Blinds);
                AddGalleryButton(SlideTransition.Clock);
                AddGalleryButton(SlideTransition.Zoom);
            }
        }
        
        // At most one button is marked current, the first whose transition equals the context's.
        // All other buttons are unmarked, so no mark from an earlier open remains.
        var currentTransition = TransitionContext.SlideTransition;
        var selectionSet = false;
        foreach (var item in gallery.Items)
        {
            if (item is TransitionGalleryButton tgb)
            {
                if (!selectionSet && tgb.Transition == currentTransition)
                {
                    tgb.Current = true;
                    selectionSet = true;
                }
                else
                {
                    tgb.Current = false;
                }
            }
        }
    }
    RibbonPopupGallery gallery;
}
