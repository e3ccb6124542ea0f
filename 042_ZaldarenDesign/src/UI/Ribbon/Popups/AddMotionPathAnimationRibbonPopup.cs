/*
 * Offers a gallery of motion path choices that is rebuilt each time the popup opens, and reports a
 * choice through the MotionPathSelected event. OnBeforePopup calls PopulateGallery, which clears
 * and refills the gallery with three headings and ten ShapeMotionGalleryButton items. Each button
 * is given this popup, so it can call NotifyMotionPathSelected, which raises the event. A separate
 * menu carrying the MoreMotionPaths command is built alongside and exposed through Menu; it is not
 * added to the popup's Items here.
 */
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.Animations;
using System;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{

    /// <summary>
    /// Represents a popup menu for adding motion path animations to a slide.
    /// </summary>
    public sealed class AddMotionPathAnimationRibbonPopup : RibbonPopup
    {
        /// <summary>
        /// Created once in InitializeComponent, refilled on every opening, and set to null after
        /// disposal.
        /// </summary>
        private RibbonPopupGallery gallery;
        private RibbonMenu menu;

        /// <summary>
        /// The viewport is a fixed 252 by 276 rather than computed from the item count, and
        /// ResizeType lets the user change only the width.
        /// </summary>
        private void InitializeComponent()
        {
            this.gallery = new RibbonPopupGallery();
            this.Items.Add(this.gallery);
            this.ResizableGallery = this.gallery;
            this.ResizeType = PopupResizeType.Width;
            this.gallery.ViewportSize = new System.Drawing.Size(252, 276);
            this.menu = new RibbonMenu();
            this.menu.Items.Add(new RibbonMenuItem(Design.Commands.Command.GetCommand("MoreMotionPaths"), "", false));
        }

        /// <summary>
        /// Gets the <see cref="RibbonPopupGallery"/> containing the items in the popup.
        /// </summary>
        public RibbonPopupGallery Gallery
        {
            get { return this.gallery; }
        }

        /// <summary>
        /// Gets the <see cref="RibbonMenu" /> containing the commands <see cref="RibbonMenuItem" /> in the popup.
        /// </summary>
        public RibbonMenu Menu
        {
            get { return this.menu; }
        }

#pragma warning disable 1591
        /// <summary>
        /// Handlers receive a null sender, so they must take the chosen animation from the event
        /// args.
        /// </summary>
        public event EventHandler<MotionPathSelectedEventArgs> MotionPathSelected;
#pragma warning restore 1591

        /// <summary>
        /// Occurs when a motion path is selected via a <see cref="ShapeMotionGalleryButton"/>.
        /// </summary>
        // Raises the MotionPathSelected event.
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnMotionPathSelected(MotionPathSelectedEventArgs e)
        {
            if (this.MotionPathSelected != null)
            {
                this.MotionPathSelected(null, e);
            }
        }

        /// <summary>
        /// Entry point for the gallery buttons, which receive this popup in their constructor.
        /// </summary>
        internal void NotifyMotionPathSelected(ShapeMotionAnimation animation)
        {
            OnMotionPathSelected(new MotionPathSelectedEventArgs(animation));
        }

        /// <summary>
        /// When implemented in a derived type, raises the <see cref="RibbonListItem.BeforePopup"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            // Runs after the base handler, so every opening starts from freshly created buttons.
            this.PopulateGallery();
        }

        /// <summary>
        /// Loads the gallery.
        /// </summary>
        public void PopulateGallery()
        {
            this.LoadItems();
            // Headings also sit in the gallery; the as cast skips them and clears Current only on
            // motion buttons, so no path shows as current right after loading.
            foreach (WidgetBase widget in this.gallery.Items)
            {
                ShapeMotionGalleryButton button = widget as ShapeMotionGalleryButton;
                if (button != null)
                {
                    button.Current = false;
                }
            }
        }

        private void LoadItems()
        {
            // Clearing first keeps repeated openings from stacking a second set of items.
            this.gallery.Items.Clear();
            // Display order follows insertion: each heading comes before the buttons of its group,
            // in the order Basic, Shapes, then Custom.
            this.gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingBasic));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Lines));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Arcs));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Turns));
            this.gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingShapes));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Circle));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Square));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.EqualTriangle));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Trapezoid));
            this.gallery.Items.Add(new RibbonPopupHeading(Zaldaren.Resources.Properties.Resources.PopupHeadingCustom));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Freeform));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Scribble));
            this.gallery.Items.Add(new ShapeMotionGalleryButton(this, ShapeMotionAnimation.Curve));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddMotionPathAnimationRibbonPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
            {
                return;
            }
            // Fields are nulled after disposal, so a second Dispose call finds nothing to release.
            if (this.gallery != null)
            {
                this.gallery.Dispose();
                this.gallery = null;
            }
            if (this.menu != null)
            {
                this.menu.Dispose();
                this.menu = null;
            }

        }
    }
}
