/*
 * Shows a SuperToolTip for a ribbon control after the mouse rests over it. It hides the tooltip on
 * leave, click, wheel, deactivation of the owning form, or a move onto the tooltip. Mouse moves
 * restart a one-shot timer set to the double-click time. When the timer fires, the GetToolTip
 * event is asked for the tooltip and anchor rectangle at the cursor, and Popup measures, positions
 * and shows a SuperToolTipWindow. While a tooltip is visible, further moves switch or hide it at
 * once; a static field marks the controller whose tooltip is up so F1 help can reach it, and an
 * application message filter is installed only while one is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.ToolTips
{
    internal class SuperToolTipController : IDisposable, IMessageFilter
    {
        /// <summary>
        /// A handler returns the tooltip for a client point, or null, plus the rectangle to align
        /// it to, in screen coordinates as PositionToolTip uses it.
        /// </summary>
        internal delegate SuperToolTip GetToolTipEventHandler(Point location, out Rectangle justifyBounds);
        /// <summary>
        /// Raised without a null check, so a handler must be attached before mouse events arrive.
        /// </summary>
        public event GetToolTipEventHandler GetToolTip;
        private SandRibbonControlBase control;
        private bool disposed = false;
        private bool filterInstalled = false;
        private Rectangle tooltipBounds;
        private Point lastMouseMovePoint;
        /// <summary>
        /// Only one controller across all instances is tracked; Popup sets it, and Pop clears it
        /// only if it still refers to this instance.
        /// </summary>
        private static SuperToolTipController currentController;
        private SuperToolTipWindow displayForm;
        private Timer showTimer;
        private Form onForm;
        private bool dropShadow = true;

        public SuperToolTipController(SandRibbonControlBase control)
        {
            this.control = control;
            control.MouseMove += new MouseEventHandler(OnControlMouseMove);
            control.MouseLeave += new EventHandler(OnControlMouseLeave);
            control.MouseDown += new MouseEventHandler(OnControlMouseDown);
            control.MouseWheel += new MouseEventHandler(OnControlMouseWheel);
            control.Disposed += new EventHandler(OnControlDisposed);
            showTimer = new Timer();
            // The hover delay equals the system double-click time.
            showTimer.Interval = SystemInformation.DoubleClickTime;
            showTimer.Tick += new EventHandler(OnShowTimerTick);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // Pop also removes the message filter and the owner form's Deactivate handler.
                Pop();
                DisplayForm = null;
                control.MouseMove -= new MouseEventHandler(OnControlMouseMove);
                control.MouseLeave -= new EventHandler(OnControlMouseLeave);
                control.MouseDown -= new MouseEventHandler(OnControlMouseDown);
                control.MouseWheel -= new MouseEventHandler(OnControlMouseWheel);
                control.Disposed -= new EventHandler(OnControlDisposed);
                control = null;
                showTimer.Tick -= new EventHandler(OnShowTimerTick);
                showTimer.Dispose();
                disposed = true;
            }
        }

        public bool DropShadow
        {
            get { return dropShadow; }
            set { dropShadow = value; }
        }

        /// <summary>
        /// Places the tooltip below the anchor, or above it when there is more room there, and
        /// clips height and width to the screen. Example: an anchor from y 100 to 120 on a screen
        /// from 0 to 768 gives bottomSpace 648 and topSpace 100, so a 700 pixel tall tooltip stays
        /// below and is cut to 648.
        /// </summary>
        private Rectangle PositionToolTip(Rectangle justifyBounds, Size desiredSize)
        {
            bool rtl = control.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            int topSpace, bottomSpace;

            Rectangle screen = Screen.FromPoint(justifyBounds.Location).Bounds;
            Point topLeft;
            // In RTL the anchor point is the right edge plus one; the tooltip is shifted left by
            // its width further down.
            if (rtl)
                topLeft = new Point(justifyBounds.Right + 1, justifyBounds.Bottom);
            else
                topLeft = new Point(justifyBounds.X, justifyBounds.Bottom);

            // Get our preferred size and see if we need to limit it.
            Size size = desiredSize;

            bottomSpace = screen.Bottom - topLeft.Y;
            // The space above leaves out the anchor itself, because moving up starts from the
            // anchor's top edge.
            topSpace = topLeft.Y - justifyBounds.Height - screen.Y;

            // Only worry about putting the window above us if we don't fit below us.
            if (bottomSpace < size.Height)
            {
                if (topSpace > bottomSpace)
                {
                    // Moves to the anchor's top edge, then up by the possibly clipped height, so
                    // the tooltip ends just above the anchor.
                    topLeft.Y -= justifyBounds.Height;
                    if (size.Height > topSpace) size.Height = topSpace;
                    topLeft.Y -= size.Height;
                }
                else
                {
                    if (size.Height > bottomSpace) size.Height = bottomSpace;
                }
            }

            // Constrain the width to the screen.
            if (size.Width > screen.Width)
                size.Width = screen.Width;

            // Flip if we're RTL
            if (rtl)
            {
                topLeft.X -= size.Width;
                // Keeps an RTL tooltip from starting left of the screen; in LTR the tooltip is
                // pulled back from the right edge instead.
                if (topLeft.X < screen.Left) topLeft.X = screen.Left;
            }
            else if (topLeft.X + size.Width > screen.Right) topLeft.X = screen.Right - size.Width;

            return new Rectangle(topLeft, size);
        }

        public void Popup(Point location, SuperToolTip tooltip, Rectangle justifyBounds)
        {
            Size size;
            using (Graphics graphics = control.CreateGraphics())
                size = tooltip.Measure(graphics, control.Font, control.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
            // tooltipBounds must be set before DisplayForm is assigned, because the setter applies
            // these bounds when it shows the new window.
            tooltipBounds = PositionToolTip(justifyBounds, size);
            // The assignment disposes any window already showing, so switching tooltips goes
            // through this same path.
            DisplayForm = new SuperToolTipWindow(this, tooltip);

            // Unhooks the previous form first, so repeated Popup calls never leave two Deactivate
            // handlers attached.
            if (onForm != null)
                onForm.Deactivate -= new EventHandler(OnOwnerFormDeactivate);

            onForm = FindForm(control);
            if (onForm != null)
            {
                onForm.Deactivate += new EventHandler(OnOwnerFormDeactivate);
                displayForm.Owner = onForm;
            }

            FilterInstalled = true;
            currentController = this;
        }

        public void Pop()
        {
            // Can be called when nothing is shown: each step checks or compares state before
            // acting.
            FilterInstalled = false;
            if (currentController == this)
                currentController = null;
            DisplayForm = null;
            if (onForm != null)
            {
                onForm.Deactivate -= new EventHandler(OnOwnerFormDeactivate);
                onForm = null;
            }
        }

        public SandRibbonControlBase Control
        {
            get { return control; }
        }

        private void OnControlMouseMove(object sender, MouseEventArgs e)
        {
            // Moves made with a button held are ignored, so dragging never shows or changes a
            // tooltip.
            if (e.Button != MouseButtons.None) return;

            if (DisplayForm != null)
            {
                Rectangle bounds;
                // While a tooltip is visible, each move queries again at once: null hides it, a
                // different tooltip replaces it, and the same one is left as it is.
                SuperToolTip tooltip = GetToolTip(new Point(e.X, e.Y), out bounds);
                if (tooltip == null)
                {
                    Pop();
                }
                else if (tooltip != null && tooltip != DisplayForm.ToolTip)
                {
                    Popup(Cursor.Position, tooltip, bounds);
                }
            }
            else
            {
                Point mousePoint = new Point(e.X, e.Y);
                // Only a real change of position restarts the timer, so repeated move events at
                // one point do not delay the tooltip.
                if (mousePoint != lastMouseMovePoint)
                {
                    lastMouseMovePoint = mousePoint;
                    // Disabling and then enabling restarts the countdown from zero.
                    showTimer.Enabled = false;
                    showTimer.Enabled = true;
                }
            }
        }

        private void OnShowTimerTick(object sender, EventArgs e)
        {
            // One-shot: the timer starts again only on a later mouse move.
            showTimer.Enabled = false;

            if (control == null || control.IsDisposed) return;

            // Uses the current cursor position rather than the last move event, and stops if the
            // cursor has since left the control.
            Point mousePoint = control.PointToClient(Cursor.Position);

            if (!control.ClientRectangle.Contains(mousePoint)) return;

            Rectangle bounds;
            SuperToolTip tooltip = GetToolTip(mousePoint, out bounds);

            if (tooltip != null)
            {
                var host = Control;
                if (host != null)
                {
                    // No tooltip is shown over an item whose popup is already open.
                    var widget = host.GetItemAt(mousePoint) as IPopupWidgetHost;
                    if (widget != null && widget.PopupWidget != null && widget.PopupWidget.PopupVisible)
                        tooltip = null;
                }
            }

            if (tooltip == null || tooltip.FeatureName.Length == 0) return;

            Form targetForm = FindForm(control);
            Form activeForm = Form.ActiveForm;
            // Shows only when the control is visible and its top-level form, or that form's owner,
            // is the active form.
            if (targetForm != null && activeForm != null && (activeForm == targetForm || activeForm == targetForm.Owner) && control.Visible)
                Popup(Cursor.Position, tooltip, bounds);
        }

        /// <summary>
        /// Walks up to the root parent; returns null when the root is not a Form.
        /// </summary>
        private Form FindForm(Control c)
        {
            while (c.Parent != null)
                c = c.Parent;
            return c as Form;
        }

        private void OnControlMouseLeave(object sender, EventArgs e)
        {
            Pop();
            showTimer.Enabled = false;
        }

        private void OnControlMouseDown(object sender, MouseEventArgs e)
        {
            Pop();
            showTimer.Enabled = false;
        }

        private void OnControlMouseWheel(object sender, MouseEventArgs e)
        {
            Pop();
            showTimer.Enabled = false;
        }

        private void OnToolTipWindowMouseMove(object sender, MouseEventArgs e)
        {
            Pop();
        }

        private void OnOwnerFormDeactivate(object sender, EventArgs e)
        {
            Pop();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// A new value detaches, unhooks and disposes the old window, then hooks up the new one and
        /// shows it at tooltipBounds; assigning the current value does nothing.
        /// </summary>
        private SuperToolTipWindow DisplayForm
        {
            get { return displayForm; }
            set
            {
                if (value != displayForm)
                {
                    if (displayForm != null)
                    {
                        // Owner is cleared before Dispose, so the owner form no longer lists the
                        // window among its owned forms.
                        displayForm.Owner = null;
                        displayForm.MouseMove -= new MouseEventHandler(OnToolTipWindowMouseMove);
                        displayForm.Dispose();
                    }

                    displayForm = value;

                    if (displayForm != null)
                    {
                        displayForm.MouseMove += new MouseEventHandler(OnToolTipWindowMouseMove);
                        displayForm.Bounds = tooltipBounds;
                        displayForm.Show();
                    }
                }
            }
        }

        private bool FilterInstalled
        {
            get { return filterInstalled; }
            set
            {
                // The guard keeps AddMessageFilter and RemoveMessageFilter paired, so the filter
                // is never registered twice.
                if (value != filterInstalled)
                {
                    filterInstalled = value;
                    if (filterInstalled)
                        Application.AddMessageFilter(this);
                    else
                        Application.RemoveMessageFilter(this);
                }
            }
        }

        /// <summary>
        /// Lets outside code trigger help for the tooltip on display; returns false when none is
        /// shown or it has no help line.
        /// </summary>
        public static bool NotifyHelpRequested()
        {
            if (currentController != null &&
                currentController.DisplayForm != null &&
                currentController.DisplayForm.ToolTip != null &&
                currentController.DisplayForm.ToolTip.ShowHelp)
            {
                currentController.ActivateHelp();
                return true;
            }

            return false;
        }

        private void ActivateHelp()
        {
            // The tooltip is read before Pop, because Pop disposes the window that holds it.
            SuperToolTip tooltip = DisplayForm.ToolTip;
            Pop();
            control.OnToolTipHelpRequested(new ToolTipHelpRequestEventArgs(tooltip));
        }

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100;
            const int VK_F1 = 0x70;

            // F1 is handled here only when no RibbonForm is among the control's ancestors; in
            // every other case the filter lets messages pass.
            if (m.Msg == WM_KEYDOWN && !DoesRibbonFormExist())
            {
                if (m.WParam.ToInt64() == VK_F1 &&
                    DisplayForm != null &&
                    DisplayForm.ToolTip != null &&
                    DisplayForm.ToolTip.ShowHelp)
                {
                    ActivateHelp();
                    m.Result = IntPtr.Zero;
                    // Returning true consumes the key press, so it is not dispatched further.
                    return true;
                }
            }

            return false;
        }

        private bool DoesRibbonFormExist()
        {
            if (Control != null)
            {
                // The loop variable hides the control field and walks up the parent chain.
                for (Control control = Control; control != null; control = control.Parent)
                {
                    RibbonForm owner = control as RibbonForm;
                    if (owner != null)
                        return true;
                }
            }

            return false;
        }

        #endregion
    }
}
