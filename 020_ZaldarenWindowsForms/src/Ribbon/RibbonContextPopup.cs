using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    [ToolboxItem(false)]
    public class RibbonContextPopup : ContextPopup, IRibbonPopup, IRibbonContextPopup, IDisposable
    {
        private const int GWL_WNDPROC = -4;

        private WidgetBase widget;

        private bool showingstandalone;

        private RibbonPopupGallery resizablegallery;

        public bool CanShowStandaloneForAuthoringAutomation(Control control, Point clientPosition, bool keyboard)
        {
            return base.CanShowStandaloneWithoutModalLoop(control, keyboard, control.PointToScreen(clientPosition));
        }

        public WidgetBase Host
        {
            get
            {
                return base.PopupHost;
            }
        }

        /// <summary>
        /// Assigns the specified widget and, if provided, applies its font and a fixed text color to the popup.
        /// </summary>
        public WidgetBase Widget
        {
            get
            {
                return widget;
            }

            set
            {
                widget = value;
                if (widget != null)
                {
                    base.Font = widget.Font;
                    ForeColor = Color.FromArgb(70, 70, 70);
                    UseForeColor = true;
                }
            }
        }

        /// <summary>
        /// Displays the popup parented to the specified widget at the given position.
        /// </summary>
        /// <param name="widget">Host widget to parent the popup to (required).</param>
        /// <param name="position">Top-left position where the popup will be shown.</param>
        /// <param name="focusFirstItem">If true, sets focus to the first focusable item.</param>
        /// <exception cref="ArgumentNullException">Thrown if widget is null.</exception>
        public void ShowParentedToWidget(WidgetBase widget, Point position, bool focusFirstItem)
        {
            if (widget == null)
            {
                throw new ArgumentNullException(nameof(widget));
            }

            Widget = widget;
            base.ShowStandalone(widget.HostControl, position, focusFirstItem);
        }

        /// <summary>
        /// Displays the popup as a standalone control at the specified client coordinates.
        /// </summary>
        /// <param name="control">Owner control used for positioning and hooking input.</param>
        /// <param name="x">X coordinate in control coordinates.</param>
        /// <param name="y">Y coordinate in control coordinates.</param>
        public void ShowStandalone(Control control, int x, int y)
        {
            ShowStandalone(control, new Point(x, y));
        }

        /// <summary>
        /// Displays the popup as a standalone control at the given position using an abstract control wrapper.
        /// </summary>
        /// <param name="control">Interface representing a control (may be a wrapper).</param>
        /// <param name="position">Top-left position in control coordinates.</param>
        public void ShowStandalone(IControl control, Point position)
        {
            // A wrapper is unwrapped to its real control; any other IControl must itself be a
            // Control or the cast throws.
            ShowStandalone(control as ControlWrapper is ControlWrapper wrapper ? wrapper.WrappedControl : (Control)control, position);
        }

        /// <summary>
        /// Displays the popup as a standalone control at the specified position.
        /// Any exceptions that occur are suppressed; after showing, native mouse message
        /// pass-through is attempted to allow the targeted window to receive mouse messages if buttons are pressed.
        /// </summary>
        /// <param name="control">Owner control used for positioning and hooking input.</param>
        /// <param name="position">Top-left position in control coordinates.</param>
        public virtual void ShowStandalone(Control control, Point position)
        {
            // Exceptions from the base show are swallowed so the pass-through below still runs.
            try
            { base.ShowStandalone(control, position, false); }
            catch
            { }
            finally
            {
                // Attempt pass-through to any window under the mouse when a button is pressed.
                if (Control.MouseButtons != MouseButtons.None)
                {
                    IntPtr window = user32.WindowFromPoint(new POINT(Control.MousePosition));
                    if (window != IntPtr.Zero)
                    {
                        POINT local = new POINT(Control.MousePosition);
                        // Calls the window procedure directly instead of posting, so the message
                        // is handled before this method returns.
                        IntPtr hook = user32.GetWindowLongPtr(window, GWL_WNDPROC);
                        if (hook != IntPtr.Zero)
                        {
                            // Converts to client coordinates of the window, excluding any border
                            // or title bar.
                            user32.ScreenToClient(window, ref local);
                            // Any combination other than a lone right or lone left button is sent
                            // as a middle-button press.
                            Messages uMsg = Control.MouseButtons == MouseButtons.Right ? Messages.RButtonDown : Control.MouseButtons == MouseButtons.Left ? Messages.MouseDown : Messages.MButtonDown;
                            user32.CallWindowProc(hook, window, uMsg, IntPtr.Zero, new IntPtr(gdi32.MakeLong(local.X, local.Y)));
                        }
                    }
                }
            }
        }

        protected override void OnAddedToHost(SandRibbonControlBase hostControl)
        {
            base.OnAddedToHost(hostControl);
            // The ribbon is told before and after so it can track open popups; without a ribbon
            // tab ancestor nothing is told.
            this.Ribbon?.OnBeforePopup(this);
        }

        protected override void OnRemovedFromHost(SandRibbonControlBase hostControl)
        {
            base.OnRemovedFromHost(hostControl);
            this.Ribbon?.OnAfterPopup(this);
        }

        public bool ShowingStandalone
        {
            get
            {
                return showingstandalone;
            }
        }

        /// <summary>
        /// Displays the popup as a standalone control, adjusting size and position
        /// relative to the owner control's working area.
        /// </summary>
        public WidgetBase ShowStandalone(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }

            Size viewportSize = Size.Empty;
            resizablegallery = ResizableGallery as RibbonPopupGallery;

            try
            {
                if (resizablegallery != null)
                {
                    viewportSize = resizablegallery.ViewportSize;
                }

                int height = Bounds.Height;

                Rectangle controlRect = control.RectangleToScreen(control.ClientRectangle);
                Point p = new Point(0, control.Height);
                Point pp = control.PointToScreen(p);

                Rectangle workingArea = Screen.GetWorkingArea(control);

                // The popup is only moved or shrunk when it would run past the bottom of the
                // working area.
                if (controlRect.Bottom + height > workingArea.Bottom)
                {
                    if (workingArea.Bottom - controlRect.Bottom > controlRect.Top - workingArea.Top)
                    {
                        height = Math.Min(height, workingArea.Bottom - pp.Y);
                    }
                    else
                    {
                        // Moves the anchor back to the control's top edge, so the height is
                        // limited by the space above it.
                        p.Offset(0, -control.Height);
                        pp.Offset(0, -control.Height);
                        height = Math.Min(height, pp.Y - workingArea.Top);
                    }
                }

                if (resizablegallery != null)
                {
                    if (height != Bounds.Height && viewportSize != Size.Empty)
                    {
                        Size viewpor = viewportSize;
                        // The gallery loses what the popup loses plus 11 more; a 400 high popup
                        // cut to 300 takes a viewport of 200 down to 89.
                        viewpor.Height -= Bounds.Height - height + 11;
                        resizablegallery.ViewportSize = viewpor;
                        resizablegallery.InvalidateMeasure();
                    }
                }

                // Read by MeasureCore so the gallery measures with the shrunk viewport during this
                // show only.
                showingstandalone = true;
                return base.ShowStandalone(control, p, false);
            }
            finally
            {
                // Puts back the caller's viewport whether or not showing succeeded, so the shrink
                // never outlives this show.
                if (viewportSize != Size.Empty)
                {
                    resizablegallery.ViewportSize = viewportSize;
                    resizablegallery.InvalidateMeasure();
                }

                ResizableGallery = resizablegallery;
                showingstandalone = false;
            }
        }

        /// <summary>
        /// Performs custom measurement, synchronizing gallery viewport size before layout.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        /// <returns>Measured size.</returns>
        protected override Size MeasureCore(RenderingContext context)
        {
            // Only while this method is showing is the gallery measured first, picking up its
            // temporary viewport.
            if (showingstandalone && resizablegallery != null)
            {
                resizablegallery.PerformMeasureCore(context);
            }

            return base.MeasureCore(context);
        }

        /// <summary>
        /// Handles popup activation, optionally triggering a keyboard-based pre-show event.
        /// </summary>
        /// <param name="keyboard">True if activation is keyboard-initiated.</param>
        public void OnActivatePopup(bool keyboard)
        {
            this.OnBeforePopup(new BeforePopupEventArgs((Control)null, keyboard));
        }

        /// <summary>
        /// The owning CustomRibbon (if any) traversing parent items to locate the ribbon context.
        /// </summary>
        private CustomRibbon Ribbon
        {
            get
            {
                if (PopupHost != null)
                {
                    ParentWidgetBase parent = PopupHost.ParentItem;
                    while (parent != null)
                    {
                        if (parent.HostControl is RibbonTab ribbonTab)
                        {
                            return ribbonTab.Ribbon as CustomRibbon;
                        }
                        parent = parent.ParentItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Created on first use and not locked, so it is meant for the UI thread only.
        /// </summary>
        public static RibbonManager DefaultRibbonManager
        {
            get
            {
                if (defaultRibbonManager == null)
                {
                    defaultRibbonManager = new RibbonManager();
                    defaultRibbonManager.Renderer = new CustomRibbonRenderer { Manager = defaultRibbonManager };
                }
                return defaultRibbonManager;
            }
        }

        private static RibbonManager defaultRibbonManager;

        /// <summary>
        /// Takes the main form ribbon's manager so the popup matches its theme; otherwise a shared
        /// fallback.
        /// </summary>
        private void SetManager()
        {
            if (MainFormBase.Current != null && MainFormBase.Current.Ribbon != null)
            {
                this.Manager = MainFormBase.Current.Ribbon.Manager;
            }
            else
            {
                this.Manager = DefaultRibbonManager;
            }
        }

        public RibbonContextPopup()
        {
            // Both animations are off, so the popup shows and hides at once.
            this.PopupAnimation = PopupAnimation.None;
            this.HideAnimation = PopupAnimation.None;
            this.Font = MetroTheme.DefaultFont;
            this.SetManager();
        }

        void IRibbonPopup.HidePopup()
        {
            base.HidePopup();
        }
    }
}
