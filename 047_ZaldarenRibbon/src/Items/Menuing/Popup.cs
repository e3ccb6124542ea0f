using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Containers;
using static Zaldaren.Ribbon.Items.Containers.RibbonGallery;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Resources;
using Zaldaren.Ribbon.Design;

namespace Zaldaren.Ribbon.Items.Menuing
{
    /// <summary>
    /// Implements the core popup functionality.
    /// </summary>
    [Designer(typeof(PopupDesigner))]
    public class Popup : ScrollableStripLayout
    {
        #region Fields

        internal static bool settingHotInMenu;

        private WidgetBase popupHost;
        private PopupAnimation showAnimation;
        private PopupAnimation hideAnimation = PopupAnimation.Fade;
        private Gallery resizableGallery;
        /// <summary>
        /// (-1,-1) is the sentinel that means no resize drag is in progress.
        /// </summary>
        private Point dragStart = new Point(-1, -1);
        private Size minimumViewportSize = new Size(150, 20);
        private bool border = true;
        private const int VERTICALGRIPPERHEIGHT = 8;
        private const int BOTHGRIPPERHEIGHT = 11;
        private PopupResizeType resizeType;

        private FloatingHostControl floatingHost;
        private Control constrainControl;

        private bool justifyAroundPoint;
        private Point justificationPoint;

        private WidgetBase highlightWidget;
        private Screen screen;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the Popup class.
        /// </summary>
        public Popup()
        {
            LayoutDirection = LayoutDirection.Vertical;
            ItemSpacing = 1;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs before the popup is shown.
        /// </summary>
        public event BeforePopupEventHandler BeforePopup;
        /// <summary>
        /// Occurs after the popup is hidden.
        /// </summary>
        public event EventHandler PopupClosed;

        #endregion

        #region Methods

        /// <summary>
        /// If necessary, this method can be used to show the popup without
        /// going through the modal loop.  This scenario exists to allow a
        /// single popup to be displayed immediately, even though the mouse
        /// button may still be down from a drop-down button click.  A default
        /// implementation is provided by the Popup class, but widgets hosting a popup may
        /// want to extend this to cover more scenarios.
        /// </summary>
        protected bool CanShowStandaloneWithoutModalLoop(Control control, bool keyboard, Point justifyPositionScreen)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            // Mouse capture is released first, so the popup can show at once even while the button
            // is still down from a drop-down click.
            Win32.ReleaseCapture();
            Form activeForm = Form.ActiveForm;
            Screen currentScreen = Screen.FromControl(control);

            BeforePopupEventArgs beforeArgs = new BeforePopupEventArgs(control,
                keyboard, justifyPositionScreen);
            OnBeforePopup(beforeArgs);

            // The popup is shown only if no handler cancelled it and it has at least one visible
            // item. A handler may also change JustifyPosition.
            if (!beforeArgs.Cancel && HasVisibleItems)
            {
                Point justifyPosition = beforeArgs.JustifyPosition;

                //Show the popup immediately
                PopupAnimation animation = keyboard ? PopupAnimation.None : this.PopupAnimation;
                ShowJustified(activeForm, currentScreen, keyboard, animation, justifyPosition);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A popup can never be parented to another widget. It is shown only through a floating
        /// host.
        /// </summary>
        protected internal sealed override bool CanBeParentedTo(ParentWidgetBase parent)
        {
            return false;
        }

        internal override void UpdateAcceleratorTable()
        {
            if (PopupHost != null)
                PopupHost.UpdateAcceleratorTable();
            else
                base.UpdateAcceleratorTable();
        }

        /// <summary>
        /// Raises the <see cref="BeforePopup"/> event.
        /// </summary>
        /// <param name="e">A <see cref="BeforePopupEventArgs"/> that provides data about the event.</param>
        protected internal virtual void OnBeforePopup(BeforePopupEventArgs e)
        {
            if (BeforePopup != null)
                BeforePopup(this, e);
        }

        /// <summary>
        /// Invoked by a parent control processing a WM_ACTIVATEAPP message to determine whether
        /// that control should cancel and close any open popups immediately.
        /// </summary>
        protected internal virtual bool ShouldClosePopup(int msg)
        {
            return true;
        }

        #endregion

        #region Show/Hide

        /// <summary>
        /// Shows the popup without enabling parented mode.
        /// </summary>
        /// <param name="control">The control for which the popup is being shown.</param>
        /// <param name="position">The position of the popup, in client coordinates relative to the specified control.</param>
        /// <param name="focusFirstItem">A value indicating whether the first child item of the popup should receive focus.</param>
        /// <param name="subMenu">An optional item which causes a specific item to be selected.</param>
        /// <returns>A <see cref="WidgetBase"/> that was used to close the popup.</returns>
        public WidgetBase ShowStandalone(Control control, Point position, bool focusFirstItem, MenuItem subMenu = null)
        {
            if(control == null)
                throw new ArgumentNullException("control");

            return ShowModal(control, focusFirstItem, control.PointToScreen(position), true, false, subMenu);
        }

        /// <summary>
        /// Shows the popup in parented mode.  The correct menu is determined by examining the
        /// popup host widget.
        /// </summary>
        /// <param name="focusFirstItem">A value indicating whether the first child item of the popup should receive focus.</param>
        /// <returns>A <see cref="WidgetBase"/> that was used to close the popup.</returns>
        public WidgetBase ShowParented(bool focusFirstItem)
        {
            if (PopupHost == null)
                throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionNoPopupHost"));

            if(PopupHost.HostControl == null)
                throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionNoHostControl"));

            return ShowModal(PopupHost.HostControl, focusFirstItem, Point.Empty, false, false, null);
        }

        internal WidgetBase ShowModal(Control control, bool keyboard, Point justifyPosition,
            bool justifyPositionSpecified, bool suppressResultPassthrough, MenuItem subMenu = null)
        {
            return MenuLoopController.RunModalMenuLoop(this, control, keyboard, justifyPosition,
                justifyPositionSpecified, suppressResultPassthrough, subMenu);
        }

        /// <summary>
        /// Creates a floating host control to be used when displaying the popup.
        /// </summary>
        /// <param name="ownerForm">The form which will own the newly-created floating host control.</param>
        /// <param name="justificationType">Indicates what type of popup projection to create.</param>
        /// <param name="justifyBounds">The bounds around which the popup should be justified.</param>
        /// <param name="constrainBounds">The constraining rectangle used to layout the floating host.</param>
        /// <returns>The created host.</returns>
        internal virtual FloatingHostControl CreateFloatingHostControl(Form ownerForm,
            PopupJustificationType justificationType, Rectangle justifyBounds,
            Rectangle constrainBounds)
        {
            FloatingHostControl host = new FloatingHostControl(ownerForm, this, justificationType,
                justifyBounds, constrainBounds);
            host.Manager = FindManager();
            host.Font = Font;
            host.HideAnimation = HideAnimation;
            if (RightToLeft)
                host.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            return host;
        }

        internal void ShowJustified(Form ownerForm, Screen screen, bool showKeyboardCues,
            PopupAnimation animation)
        {
            // Showing an already visible popup does nothing. PopupVisible is true exactly while
            // floatingHost is set.
            if (PopupVisible)
                return;

            // A popup whose host is a MenuItem opens as a sub-popup. Any other host opens as a
            // top-level popup.
            PopupJustificationType justificationType = PopupHost is MenuItem
                ? PopupJustificationType.SubPopup
                : PopupJustificationType.TopLevelPopup;

            // screen is stored before the bounds are computed, because GetConstrainBounds reads
            // it.
            this.screen = screen;
            justifyAroundPoint = false;

            floatingHost = CreateFloatingHostControl(ownerForm, justificationType,
                GetJustifyBounds(), GetConstrainBounds());

            floatingHost.KeyboardAccess = showKeyboardCues;
            floatingHost.ShowAnimation = animation;
            floatingHost.ShowWithAnimation();

            OnShowing();
        }

        internal void ShowJustified(Form ownerForm, Screen screen, bool showKeyboardCues,
            PopupAnimation animation, Point position)
        {
            if (PopupVisible)
                return;

            this.screen = screen;
            justifyAroundPoint = true;
            justificationPoint = position;

            floatingHost = CreateFloatingHostControl(ownerForm, PopupJustificationType.TopLevelPopup,
                GetJustifyBounds(), GetConstrainBounds());

            floatingHost.KeyboardAccess = showKeyboardCues;
            floatingHost.ShowAnimation = animation;
            floatingHost.ShowWithAnimation();

            OnShowing();
        }

        internal virtual RibbonManager FindManager()
        {
            if (PopupHost != null && PopupHost.HostControl != null)
                return PopupHost.HostControl.Manager;

            return null;
        }

        internal void ShowDesignMode(Control parentControl, IServiceContainer serviceContainer)
        {
            if (PopupVisible)
                return;

            // In the designer, a popup with no host is placed 20 pixels to the right of the root
            // component's top-right corner.
            justifyAroundPoint = PopupHost == null;
            if (justifyAroundPoint)
            {
                Control rootControl = (Control)((IDesignerHost)serviceContainer.GetService(
                    typeof(IDesignerHost))).RootComponent;
                justificationPoint = new Point(rootControl.Bounds.Right + 20, rootControl.Bounds.Top);
            }

            PopupJustificationType justificationType = PopupHost is MenuItem
                ? PopupJustificationType.SubPopup
                : PopupJustificationType.TopLevelPopup;

            // constrainControl must be set before GetJustifyBounds and GetConstrainBounds are
            // called, because both read it.
            constrainControl = parentControl;
            floatingHost = new DesignableFloatingHostControl(serviceContainer, this,
                justificationType, GetJustifyBounds(), GetConstrainBounds());

            floatingHost.Font = Font;
            floatingHost.Manager = FindManager();
            floatingHost.ShowAnimation = PopupAnimation.SystemDefault;
            // The popup window is reparented into the designer's control so it appears inside the
            // design surface rather than as a top-level window.
            Win32.SetParent(floatingHost.PopupWindow.Handle, parentControl.Handle);
            floatingHost.ShowWithAnimation();

            OnShowing();
        }

        private void OnShowing()
        {
            IPopupWidgetHost host = PopupHost as IPopupWidgetHost;
            if (host != null)
                host.OnPopupVisibilityChanged(true);
        }

        private Rectangle GetConstrainBounds()
        {
            // With no constraining control, the popup is kept within the screen it was shown on,
            // or the primary screen if none was given.
            if (constrainControl == null)
                return screen == null ? Screen.PrimaryScreen.Bounds : screen.Bounds;
            else
                return constrainControl.ClientRectangle;
        }

        internal Rectangle GetJustifyBounds()
        {
            if (justifyAroundPoint)
            {
                // When justifying around a point, a zero-size rectangle at that point is used.
                return new Rectangle(justificationPoint, new Size(0, 0));
            }
            else
            {
                WidgetBase host = PopupHost;
                // An expand button justifies against its owning gallery rather than against
                // itself.
                if (host is GalleryExpandButton)
                    host = ((GalleryExpandButton)host).Gallery;

                // The host's bounds are turned into coordinates of its host control by its parent
                // item before being converted to screen coordinates.
                Point absLoc = host.ParentItem.AdjustDescendentBounds(host, host.Bounds).Location;
                Point ptScreenLoc = host.HostControl.PointToScreen(absLoc);
                Rectangle shareScreenRect;

                // For a gallery, the justify rectangle is widened by one pixel on each side and
                // has zero height, so the popup lines up flush with the gallery's top edge and
                // overlaps its border.
                if (host is Gallery)
                    shareScreenRect = new Rectangle(new Point(ptScreenLoc.X - 1, ptScreenLoc.Y - 1), new Size(host.Bounds.Width + 2, 0));
                else
                    shareScreenRect = new Rectangle(ptScreenLoc, host.Bounds.Size);

                // In design mode the popup lives inside constrainControl, so the rectangle is
                // converted to that control's client coordinates.
                if (constrainControl != null)
                    return new Rectangle(constrainControl.PointToClient(shareScreenRect.Location), shareScreenRect.Size);

                return shareScreenRect;
            }
        }

        /// <summary>
        /// Hides the popup.
        /// </summary>
        /// <remarks>
        /// If the popup host widget implements IPopupWidgetHost, this method will notify it
        /// that the popup is no longer visible.
        /// </remarks>
        public void HidePopup()
        {
            if (floatingHost != null)
            {
                // The close sequence runs only if the popup is showing. The host is notified that
                // the popup is hidden either way.
                floatingHost.HideWithAnimation();

                //If the floating host is parented into another form tree, we have to manually
                //dispose of that form.
                DisposeForm(floatingHost);

                floatingHost.Dispose();
                floatingHost = null;
                constrainControl = null;
                // Clearing the highlight resets the hot state of the previously highlighted chain.
                HighlightWidget = null;
                if (PopupClosed != null)
                    PopupClosed(this, EventArgs.Empty);
            }
            IPopupWidgetHost host = PopupHost as IPopupWidgetHost;
            if (host != null)
                host.OnPopupVisibilityChanged(false);
        }

        private void DisposeForm(FloatingHostControl floatingHost)
        {
            // Disposing the floating host alone does not dispose a form it has been parented into,
            // so the form's controls are cleared and the form is disposed here.
            Form parentForm = floatingHost.FindForm();
            if (parentForm != null)
            {
                parentForm.Controls.Clear();
                parentForm.Dispose();
            }
        }

        internal override Font GetDefaultFont()
        {
            if (PopupHost != null)
                return PopupHost.Font;
            else
                return base.GetDefaultFont();
        }

        #endregion

        #region Drawing and Layout

        protected override void DrawBackground(RenderingContext context)
        {
            base.DrawBackground(context);

            context.Renderer.DrawPopupBackground(context.Graphics, Bounds, Border);

            if (ResizableGallery != null)
                context.Renderer.DrawPopupResizeGripper(context, ResizeGripperVisualBounds, ResizeType);
        }

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            Rectangle bounds = BoundsWithoutPadding;

            // Separators are drawn only for vertical layout with a spacing of exactly 1, so each
            // line fills the one-pixel gap between items. The line is drawn under every visible
            // item except the last.
            if (ItemSpacing == 1 && this.LayoutDirection == LayoutDirection.Vertical)
            {
                //With vertical layout and an item spacing of one, separator lines are drawn
                //between visible items.
                using (Pen separatorPen = new Pen(context.Renderer.ColorTable.MenuSeparator))
                {
                    WidgetBase[] visibleItems = new WidgetBase[Items.Count];
                    int visibleItemsCount = 0;
                    foreach (WidgetBase item in Items)
                    {
                        if (item.Visible && !item.HiddenFromCurrentView)
                            visibleItems[visibleItemsCount++] = item;
                    }

                    for (int i = 0; i < (visibleItemsCount - 1); i++)
                    {
                        WidgetBase item = visibleItems[i];
                        context.Graphics.DrawLine(separatorPen, bounds.X + 1,
                            item.Bounds.Bottom, bounds.Right - 2, item.Bounds.Bottom);
                    }
                }
            }
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            Size size = base.MeasureCore(context);

            if (DesignMode)
            {
                size.Width = Math.Max(size.Width, 130);
                size.Height = Math.Max(size.Height, 18);
            }

            // Room for the grip is added below the content: 8 pixels for vertical-only resizing,
            // 11 for both directions.
            if (ResizableGallery != null)
                size.Height += ResizeType == PopupResizeType.VerticalOnly ? VERTICALGRIPPERHEIGHT : BOTHGRIPPERHEIGHT;

            return size;
        }

        protected override Rectangle GetLayoutRectangle()
        {
            Rectangle layoutBounds = base.GetLayoutRectangle();

            if (ResizableGallery != null)
            {
                layoutBounds.Height -= (ResizeType == PopupResizeType.VerticalOnly
                    ? VERTICALGRIPPERHEIGHT
                    : BOTHGRIPPERHEIGHT);

                // When the popup projects upward the grip sits at the top, so content is pushed
                // down by the grip height.
                if (Projection == PopupProjection.Top)
                    layoutBounds.Y += ResizeType == PopupResizeType.VerticalOnly ? VERTICALGRIPPERHEIGHT : BOTHGRIPPERHEIGHT;
            }
            return layoutBounds;
        }

        #endregion

        #region Input Events

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            if (ResizableGallery != null)
            {
                // A drag only starts when the press lands on the grip and the popup opens
                // downward. In every other case dragStart is reset to (-1,-1), which OnMouseMove
                // treats as no drag in progress.
                if (ResizeGripperHitTestBounds.Contains(e.X, e.Y) && Projection == PopupProjection.Bottom)
                {
                    dragStart = new Point(e.X, e.Y);
                }
                else
                    dragStart = new Point(-1, -1);
            }
            else
                dragStart = new Point(-1, -1);

            base.OnMouseDown(e);
        }

        protected internal override void OnMouseLostCapture()
        {
            base.OnMouseLostCapture();
            // Losing capture ends any drag, so later moves without a fresh press cannot resize the
            // gallery.
            dragStart = new Point(-1, -1);
        }

        protected internal override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ResizableGallery != null &&
                dragStart != new Point(-1, -1))
            {
                // During a drag, the horizontal delta is mirrored in right-to-left layout, because
                // the grip sits on the left edge and dragging left must widen the gallery.
                // Example: with dragStart.X 100 and e.X 90, oStart is 10 in right-to-left and -10
                // otherwise.
                int oStart = RightToLeft ? (dragStart.X - e.X) : (e.X - dragStart.X);
                // The requested width change is clamped so the viewport never shrinks below
                // MinimumViewportSize.Width. Example: with a viewport width of 160, a minimum of
                // 150 and oStart -25, oStart becomes -10.
                if ((ResizableGallery.ViewportSize.Width + oStart) < MinimumViewportSize.Width)
                    oStart = MinimumViewportSize.Width - ResizableGallery.ViewportSize.Width;
                // A vertical-only grip ignores horizontal movement entirely, even after the clamp
                // above.
                if (ResizeType == PopupResizeType.VerticalOnly)
                    oStart = 0;

                int oEnd = e.Y - dragStart.Y;
                // The height is clamped the same way, so the viewport height never drops below
                // MinimumViewportSize.Height.
                if ((ResizableGallery.ViewportSize.Height + oEnd) < MinimumViewportSize.Height)
                    oEnd = MinimumViewportSize.Height - ResizableGallery.ViewportSize.Height;

                // The old popup size is captured so the drag anchor can be moved by how much the
                // popup actually grew, which may differ from the requested delta once layout
                // rounds or constrains it.
                int oldBoundsWidth = Bounds.Width;
                int oldBoundsHeight = Bounds.Height;

                ResizableGallery.ViewportSize = new Size(ResizableGallery.ViewportSize.Width + oStart,
                    ResizableGallery.ViewportSize.Height + oEnd);

                // The host is remeasured now so Bounds reflect the new viewport before the anchor
                // is adjusted below.
                HostControl.MeasureIfNeeded();

                // The deltas are reused to hold the real change in popup bounds. Shifting
                // dragStart by that amount keeps the grip under the cursor, so the next move event
                // does not apply the same offset again.
                oStart = Bounds.Width - oldBoundsWidth;
                oEnd = Bounds.Height - oldBoundsHeight;

                // In right-to-left layout the popup grows away from the left-edge grip, so the X
                // anchor stays put.
                if (!RightToLeft)
                    dragStart.X += oStart;
                dragStart.Y += oEnd;

            }

            base.OnMouseMove(e);
        }

        protected internal override void OnSetCursor(Point position)
        {
            if (ResizableGallery != null)
            {
                if (ResizeGripperHitTestBounds.Contains(position))
                {
                    if (ResizeType == PopupResizeType.VerticalOnly)
                        Cursor.Current = Cursors.SizeNS;
                    else
                    {
                        // The diagonal cursor is mirrored in right-to-left layout to match the
                        // grip on the left corner.
                        if (RightToLeft)
                            Cursor.Current = Cursors.SizeNESW;
                        else
                            Cursor.Current = Cursors.SizeNWSE;
                    }
                    return;
                }
            }

            base.OnSetCursor(position);
        }

        #endregion

        #region Implementation

        protected override void OnAddedToHost(SandRibbonControlBase hostControl)
        {
            // A popup may only be hosted by a FloatingHostControl.
            if (!(hostControl is FloatingHostControl))
                throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionPopupFloatingOnly"));

            base.OnAddedToHost(hostControl);
        }

        protected internal override void OnChildItemsChanged()
        {
            base.OnChildItemsChanged();

            // If the resizable gallery is removed from Items, it stops being the resizable
            // gallery, which keeps the rule that it must be one of the items.
            if (ResizableGallery != null && !Items.Contains(ResizableGallery))
                ResizableGallery = null;
        }

        internal void NotifyParentBoundsChanged()
        {
            if (floatingHost != null)
                floatingHost.JustifyBounds = GetJustifyBounds();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (floatingHost != null)
                    floatingHost.Dispose();

                IPopupWidgetHost host = PopupHost as IPopupWidgetHost;
                if (host != null)
                    host.PopupWidget = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnHasVisibleItemsChanged()
        {
            base.OnHasVisibleItemsChanged();
            if (PopupHost != null)
                PopupHost.InvalidateDrawing();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the popup is rendered with right-to-left text direction.
        /// </summary>
        public override bool RightToLeft
        {
            // A popup with a host always follows the host's right-to-left setting.
            get
            {
                return PopupHost != null ? PopupHost.RightToLeft : base.RightToLeft;
            }
        }

        /// <summary>
        /// Gets or sets whether a border is drawn around the popup.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Indicates whether a border is drawn around the popup.")]
        public bool Border
        {
            get { return border; }
            set
            {
                border = value;
                InvalidateDrawing();
            }
        }

        /// <summary>
        /// This property is obsolete.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use the MinimumViewportSize property instead.", true)]
        public int MinimumViewportHeight
        {
            get { return minimumViewportSize.Height; }
            set
            {
                minimumViewportSize = new Size(minimumViewportSize.Width, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum size the user is able to apply to the viewport within the resizable gallery.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The width and height must each be 10 or greater.
        /// </para>
        /// </remarks>
        [Category("Behavior")]
        [DefaultValue(typeof(Size), "150,20")]
        [Description("Indicates the minimum size the user is able to apply to the resizable gallery.")]
        public Size MinimumViewportSize
        {
            get { return minimumViewportSize; }
            set
            {
                // Each dimension of the minimum must be at least 10. When the value changes, an
                // existing gallery viewport is grown to meet the new minimum.
                if (value.Width < 10 || value.Height < 10)
                    throw new ArgumentOutOfRangeException("value");

                if (value != minimumViewportSize)
                {
                    minimumViewportSize = value;
                    if (ResizableGallery != null)
                    {
                        ResizableGallery.ViewportSize = new Size(
                            Math.Max(ResizableGallery.ViewportSize.Width, value.Width),
                            Math.Max(ResizableGallery.ViewportSize.Height, value.Height));
                    }
                }
            }
        }

        private Rectangle ResizeGripperVisualBounds
        {
            get
            {
                Rectangle resizeBounds = BoundsWithoutPadding;
                int height = ResizeType == PopupResizeType.VerticalOnly
                    ? VERTICALGRIPPERHEIGHT
                    : BOTHGRIPPERHEIGHT;

                // The grip sits at the bottom when the popup projects downward, and at the top
                // otherwise.
                resizeBounds.Y = Projection == PopupProjection.Bottom
                    ? resizeBounds.Bottom - height
                    : resizeBounds.Top;

                resizeBounds.Height = height;

                return resizeBounds;
            }
        }

        private Rectangle ResizeGripperHitTestBounds
        {
            get
            {
                Rectangle resizeBounds = ResizeGripperVisualBounds;
                // A both-directions grip only responds over a square corner area whose side equals
                // the grip height. It is the right corner, or the left corner in right-to-left
                // layout.
                if (ResizeType == PopupResizeType.BothDirections)
                {
                    if (!RightToLeft)
                        resizeBounds.X = resizeBounds.Right - resizeBounds.Height;

                    resizeBounds.Width = resizeBounds.Height;
                }
                return resizeBounds;
            }
        }

        /// <summary>
        /// Gets or sets how the popup can be resized by the user when a gallery with its
        /// ResizeConstraint property set to AllowUserToResize is added to the popup.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(PopupResizeType), "Vertical")]
        [Description("Indicates how the popup can be resized by the user.")]
        public PopupResizeType ResizeType
        {
            get { return resizeType; }
            set
            {
                if (value != resizeType)
                {
                    resizeType = value;
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Gets or sets a gallery which can be made resizeable by the user.  The
        /// gallery must be one of the popup's items.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(Gallery), null)]
        [Description("Indicates a viewport than will be made resizable by the popup.")]
        public virtual Gallery ResizableGallery
        {
            get { return resizableGallery; }
            set
            {
                // Only a gallery that is already one of the popup's items can be made resizable.
                // Null clears it.
                if (value != null && !Items.Contains(value))
                    throw new ArgumentOutOfRangeException("value");
                resizableGallery = value;
                InvalidateMeasure();
            }
        }

        /// <summary>
        /// This property returns the base margin.  Any assignment is ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public sealed override WidgetEdges Margin
        {
            get { return base.Margin; }
            // Assignments are ignored, so the margin always stays at the base value.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the type of animation used when showing the popup.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(PopupAnimation), "None")]
        [Description("Indicates the type of animation used when showing the popup.")]
        public PopupAnimation PopupAnimation
        {
            get { return showAnimation; }
            set { showAnimation = value; }
        }

        /// <summary>
        /// Gets or sets the type of animation used when hiding the popup.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(PopupAnimation), "Fade")]
        [Description("Indicates the type of animation used when hiding the popup.")]
        public PopupAnimation HideAnimation
        {
            get { return hideAnimation; }
            set
            {
                hideAnimation = value;
                if(HostControl is FloatingHostControl)
                    ((FloatingHostControl)HostControl).HideAnimation = value;
            }
        }

        internal WidgetBase HighlightWidget
        {
            get { return highlightWidget; }
            set
            {
                if (value != highlightWidget)
                {
                    // This static flag is raised while hot states change and is always cleared in
                    // finally, even if SetHot throws. It is shared by every Popup instance.
                    settingHotInMenu = true;
                    try
                    {
                        // The new widget's whole ancestor chain is collected first, so shared
                        // ancestors can keep their hot state instead of flickering off and on.
                        ArrayList ancestors = new ArrayList();
                        if (value != null)
                        {
                            for (WidgetBase w = value; w != null; w = w.ParentItem)
                            {
                                ancestors.Add(w);
                            }
                        }

                        // The old chain is cleared from the leaf upward, stopping at the first
                        // ancestor the new chain shares.
                        if (highlightWidget != null)
                        {
                            for (WidgetBase w = highlightWidget; w != null; w = w.ParentItem)
                            {
                                if (ancestors.Contains(w))
                                    break;

                                w.SetHot(false, HotStateChangeType.Unknown);
                            }
                        }
                        highlightWidget = value;

                        if (highlightWidget != null)
                        {
                            // The new chain is set hot from the outermost ancestor down to the
                            // leaf.
                            for (int i = ancestors.Count - 1; i >= 0; i--)
                            {
                                ((WidgetBase)ancestors[i]).SetHot(true, HotStateChangeType.Unknown);
                            }
                        }
                    }
                    finally
                    {
                        settingHotInMenu = false;
                    }
                }
            }
        }

        /// <summary>
        /// (Read-Only) Gets the parent popup, if available.
        /// </summary>
        [Browsable(false)]
        public Popup ParentPopup
        {
            get
            {
                return PopupHost != null ? PopupHost.GetPopupWidget() : null;
            }
        }

        public FloatingHostControl FloatingHostControl
        {
            get { return floatingHost; }
            set
            {
                floatingHost = value;
            }
        }

        /// <summary>
        /// (Read-Only) Gets whether the popup is visible.
        /// </summary>
        [Browsable(false)]
        public bool PopupVisible
        {
            get
            {
                return floatingHost != null;
            }
        }

        public override Type[] SuggestedChildTypes
        {
            get
            {
                return new Type[] {
                    typeof(Menu),
                    typeof(PopupHeading),
                    typeof(Gallery),
                    typeof(ColorPicker),
                };
            }
        }

        /// <summary>
        /// (Read-Only) Gets the widget which created the popup.
        /// </summary>
        [Browsable(false)]
        public WidgetBase PopupHost
        {
            get { return popupHost; }
        }

        internal void SetPopupHost(WidgetBase popupHost)
        {
            this.popupHost = popupHost;
        }

        /// <summary>
        /// Gets or sets the amount of spacing between items.
        /// </summary>
        /// <remarks>
        /// This property specifies the minimum amount of spacing between items.
        /// For example, child items may collapse within their parent if there
        /// is not enough room to expand them to their preferred size.
        /// </remarks>
        [DefaultValue(1)]
        public override int ItemSpacing
        {
            get { return base.ItemSpacing; }
            set { base.ItemSpacing = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating in which direction child items are laid out.
        /// </summary>
        [DefaultValue(typeof(LayoutDirection), "Vertical")]
        public override LayoutDirection LayoutDirection
        {
            get
            {
                return base.LayoutDirection;
            }
            set
            {
                base.LayoutDirection = value;
            }
        }

        [Browsable(false)]
        public PopupProjection Projection
        {
            get
            {
                // The host is cast directly, because OnAddedToHost only ever accepts a
                // FloatingHostControl. With no host the projection is Unknown.
                FloatingHostControl floatingHost = (FloatingHostControl)HostControl;
                if (floatingHost != null)
                    return floatingHost.Projection;
                else
                    return PopupProjection.Unknown;
            }
        }

        protected override WidgetEdges DefaultPadding
        {
            get { return new WidgetEdges(1, 1, 1, 1); }
        }

        #endregion
    }
}
