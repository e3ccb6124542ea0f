/*
 * Hosts one SidePanelBase in a stacked column, painting its header (title, collapse arrow, undock
 * icon, optional callout badge) and letting the user collapse it, resize it against its neighbours
 * by dragging its top edge, and undock it into a FloatingWindow and dock it back. The host follows
 * the visibility and text of the panel's ICommand through its Updated event. A splitter drag
 * starts in SplitBegin on mouse down, moves through OnMouseMove, OnSplitterMoving and SplitMove,
 * and ends in SplitEnd on mouse up or Escape. Until it ends, an XOR bar is drawn on the parent's
 * device context. On commit, ApplySplitPosition writes DockHeight and asks the parent
 * CollapsibleControl to lay out again. Floating state is saved through the panel on every float,
 * dock, move and resize, and restored when the control is created or the command first updates
 * with a form present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using HitTest = Zaldaren.Runtime.InteropServices.HitTestCode;
using Zaldaren.Windows.Forms.Metro;
using Autofac;
using Microsoft.Win32;
using HANDLE = System.Runtime.InteropServices.HandleRef;

namespace Zaldaren.Windows.Forms
{
    public partial class CollapsibleControl
    {
        /// <summary>
        /// The hosted panel is added as a child here and moves into the floating window while
        /// floating. The header-height properties read Controls[0] as the panel.
        /// </summary>
        public class SidePanelHost : Panel, ICommandControl, ISidePanelBase
        {
            /// <summary>
            /// Client point where the splitter drag started. Its Y is subtracted from later mouse Y
            /// values in GetSplitSize, and SplitEnd resets it to Empty.
            /// </summary>
            private Point anchor = Point.Empty;
            /// <summary>
            /// Proposed splitter position in parent coordinates, clamped by GetSplitSize between
            /// MinTopLocation and MaxSize; -1 before any drag.
            /// </summary>
            private int splitSize = -1;
            /// <summary>
            /// Position at which the XOR bar is currently on screen, or -1 when none is drawn;
            /// DrawSplitBar erases a bar by drawing it again at this position.
            /// </summary>
            private int lastDrawSplit = -1;
            /// <summary>
            /// Upper clamp for a committed split position in ApplySplitPosition; SplitBegin
            /// overwrites it through MaxSize before each drag.
            /// </summary>
            private int maxSize = 5000;
            /// <summary>
            /// Lower clamp used by ApplySplitPosition; the MinSize getter raises it to the panel's
            /// own MinSize while expanded.
            /// </summary>
            private int minSize = 42;
            private ICommand command;
            /// <summary>
            /// Set when a press starts on the arrow; OnMouseUp toggles Collapsed only if the
            /// release also lands on the arrow.
            /// </summary>
            private bool mouseDownOnArrow;
            private ToolTipEx tooltip;
            /// <summary>
            /// True from an accepted SplitBegin until SplitEnd; DrawSplitHelper draws nothing while
            /// it is false.
            /// </summary>
            private bool sizing;
            /// <summary>
            /// Installed with Application.AddMessageFilter only for the length of a drag, so
            /// keystrokes are held back and Escape cancels.
            /// </summary>
            private SplitterMessageFilter splitterMessageFilter;
            public event EventHandler FloatingChanged;
            bool collapsed;
            /// <summary>
            /// Null at first, so the first OnVisibleChanged always differs and is logged when a
            /// command exists.
            /// </summary>
            bool? lastVisible;
            readonly SidePanelBase control;
            /// <summary>
            /// Gates the undock button, title double-click and title dragging.
            /// </summary>
            readonly bool canFloat;
            bool focused;

            /// <summary>
            /// Created lazily by EnsureFloatingWindow, reused across float and dock cycles, and
            /// disposed in Dispose.
            /// </summary>
            protected FloatingWindow floatingWindow;
            protected bool isFloating;
            /// <summary>
            /// Rectangle from FloatingWindow.DragRectangle around a title press; Empty means no
            /// drag is pending. OnMouseMove undocks once the mouse leaves it.
            /// </summary>
            Rectangle dragRectangle;

            /// <summary>
            /// Throws ArgumentNullException for a null panel. The panel fills the area below a top
            /// padding equal to the header height, so it never covers the painted header.
            /// </summary>
            public SidePanelHost(SidePanelBase control, bool canFloat, int dockHeight)
            {
                SplitterEnabled = true;

                if (control == null)
                {
                    throw new ArgumentNullException(nameof(control));
                }

                this.control = control;
                this.canFloat = canFloat;
                DockHeight = dockHeight;

                this.control.Enter += _control_Enter;
                this.control.Leave += _control_Leave;

                Controls.Add(this.control);

                Padding = new Padding(0, HeaderTitleHeight, 0, 0);
                this.control.Dock = DockStyle.Fill;

                // Assigning the command runs command_Updated at once, so visibility and text
                // follow the command from construction on. If a form is already reachable,
                // floating state may be restored here too.
                Command = this.control.Command;

                AccessibleName = Text;

                // save resources, dont listen to the command anymore
                this.control.Listen = false;

                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.StandardDoubleClick, true);
                DoubleBuffered = true;

                // The parent's OnLayout decides SplitterEnabled per host, so it starts off here.
                SplitterEnabled = false;
                // Seeds the field with the opposite of the panel's visibility, so the following
                // Collapsed = false runs the setter body only when the panel was hidden. For
                // example, with a hidden panel, collapsed becomes true, and the setter then
                // expands it, showing the panel and setting the padding.
                collapsed = !this.control.Visible;
                Collapsed = false;

                // Removed again in Dispose. A display change that leaves the floating window off
                // screen docks the panel back.
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            }
            /// <summary>
            /// A host placed on its own (it does not float); with <paramref name="useSidePanelBackColor"/>
            /// it takes the side panels' back colour.
            /// </summary>
            public SidePanelHost(SidePanelBase control, bool useSidePanelBackColor)
                : this(control, false, 0)
            {
                if (useSidePanelBackColor)
                {
                    BackColor = MetroTheme.ColorTable.SidePanelBackColor;
                }
            }

            public override string ToString()
            {
                return $"Text:{Text}, Splitter:{SplitterEnabled}, Visible:{Visible}, DockHeight:{DockHeight}";
            }

            void _control_Leave(object sender, EventArgs e)
            {
                IsFocused = false;
            }

            void _control_Enter(object sender, EventArgs e)
            {
                IsFocused = true;
            }

            /// <summary>
            /// Tracks whether focus is inside the panel through its Enter and Leave events; each
            /// change repaints the header. The Collapsed setter moves focus into the panel only
            /// when this is false.
            /// </summary>
            bool IsFocused
            {
                get { return focused; }
                set
                {
                    if (focused != value)
                    {
                        focused = value;
                        Invalidate();
                    }
                }
            }

            private IMetroColorTable ColorTable => MetroTheme.ColorTable;

            [Browsable(false)]
            public ICommand Command
            {
                get { return command; }
                set
                {
                    if (command != value)
                    {
                        if (command != null)
                        {
                            command.Updated -= command_Updated;
                        }
                        command = value;
                        if (command != null)
                        {
                            command.Updated += command_Updated;
                            command_Updated(command, new CommandEventArgs(command));
                        }
                    }
                }
            }

            /// <summary>
            /// A host without a command counts as visible; a floating host never counts as docked.
            /// </summary>
            public bool IsDockedAndVisible => (Command?.Visible ?? true) && !isFloating;

            void command_Updated(object sender, CommandEventArgs e)
            {
                Update(e.Command);
            }

            /// <summary>
            /// When a form exists but no floating window yet, saved floating state is restored
            /// first, so the visibility below is applied to the right window. A floating panel's
            /// visibility goes to the floating window, a docked one's to the host. Text is mirrored
            /// into the window title.
            /// </summary>
            private void Update(ICommand command)
            {
                if (command != null)
                {
                    if (floatingWindow == null && FindForm() != null)
                    {
                        RestoreFloatingState();
                    }

                    if (isFloating)
                    {
                        floatingWindow.Visible = command.GetVisible(floatingWindow);
                    }
                    else
                    {
                        Visible = command.GetVisible(null);
                    }

                    Text = command.Text;
                    if (floatingWindow != null)
                    {
                        floatingWindow.Text = Text;
                    }

                    Invalidate();
                }
            }

            /// <summary>
            /// The Deactivate handler is detached only when the panel is currently inside the
            /// floating window, which is where FloatDockedWindow and RestoreFloatingState attach
            /// it. Command = null also unsubscribes from Updated.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
                    Command = null;
                    tooltip?.Dispose();
                    tooltip = null;
                    if (floatingWindow != null)
                    {
                        if (floatingWindow.Controls.Contains(control))
                        {
                            floatingWindow.Deactivate -= control.OnParentDeactivate;
                        }
                        floatingWindow.Dispose();
                        floatingWindow = null;
                    }
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Uses the floating window's IsOnScreen. Docking with reset also clears the saved
            /// location, so the window does not return off screen.
            /// </summary>
            private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs args)
            {
                if (isFloating && floatingWindow != null && !floatingWindow.IsOnScreen())
                {
                    DockFloatingWindow(true);
                }
            }

            bool mouseIsOverArrow;
            private bool MouseIsOverArrow
            {
                get { return mouseIsOverArrow; }
                set
                {
                    if (mouseIsOverArrow != value)
                    {
                        mouseIsOverArrow = value;
                        Invalidate();
                    }
                }
            }

            bool mouseIsOverClose;
            private bool MouseIsOverClose
            {
                get { return mouseIsOverClose; }
                set
                {
                    if (mouseIsOverClose != value)
                    {
                        mouseIsOverClose = value;
                        Invalidate();
                    }
                }
            }

            /// <summary>
            /// Gets the height of the header title.
            /// </summary>
            /// <value>The height of the header title.</value>
            public int HeaderTitleHeight
            {
                // A collapsed host always reports 42. Otherwise it reports the panel's value when
                // the first child is an ISidePanelBase, and 81 if not. The constructor uses this
                // as top padding.
                get
                {
                    if (Collapsed)
                    {
                        return 42;
                    }
                    if (Controls.Count > 0)
                    {
                        var sidePanelBase = Controls[0] as ISidePanelBase;
                        if (sidePanelBase != null)
                        {
                            return sidePanelBase.HeaderTitleHeight;
                        }
                    }
                    return 81;
                }
            }

            /// <summary>
            /// Gets the height of the header.
            /// </summary>
            /// <value>The height of the header.</value>
            public int HeaderTotalHeight
            {
                // Same rule as HeaderTitleHeight but for the full header; PaintSplitter fills this
                // height with the title colour.
                get
                {
                    if (Collapsed)
                    {
                        return 42;
                    }
                    if (Controls.Count > 0)
                    {
                        var sidePanelBase = Controls[0] as ISidePanelBase;
                        if (sidePanelBase != null)
                        {
                            return sidePanelBase.HeaderTotalHeight;
                        }
                    }
                    return 81;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is a button panel.
            /// </summary>
            /// <returns>true if this instance is a button panel; otherwise, false.</returns>
            public bool HasBottomButtonPanel
            {
                get
                {
                    return false;
                }
            }

            public int DockHeight { get; private set; }

            public bool FixedSize => control.FixedSize;

            public override Cursor Cursor
            {
                // Shows HSplit while dragging, or when the pointer is within SplitterHeight + 3
                // pixels of the top (9 when enabled) and the host is not at the parent's top. This
                // is the same test SplitBegin uses, so the cursor matches where a drag can start.
                get
                {
                    var location = Cursor.Position;
                    location = PointToClient(location);

                    if (sizing || SplitterEnabled && location.Y < SplitterHeight + 3 && Top > 0)
                    {
                        return Cursors.HSplit;
                    }

                    if (CalloutBadgeRectangle.Contains(location))
                    {
                        return Cursors.Hand;
                    }

                    return base.Cursor;
                }
                set => base.Cursor = value;
            }

            /// <summary>
            /// Six pixels when enabled, the same value as CollapsibleControl.SplitterHeight; zero
            /// when disabled, which also shrinks the grab zone to 3 pixels.
            /// </summary>
            private int SplitterHeight => !SplitterEnabled ? 0 : 6;

            [DefaultValue(true)]
            public bool SplitterEnabled { get; set; }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                // The undock button is checked first and returns, so a press there never starts a
                // splitter drag or a title drag.
                base.OnMouseDown(e);

                if (CloseButtonRectangle.Contains(e.Location) && canFloat)
                {
                    FloatDockedWindow();
                    return;
                }

                if (SplitterEnabled && e.Button == MouseButtons.Left && e.Clicks == 1)
                {
                    SplitBegin(e.X, e.Y);
                }

                if (CalloutBadgeRectangle.Contains(e.Location) && e.Button == MouseButtons.Left && e.Clicks == 1)
                {
                    // A left click on the badge dismisses the callout and opens its help link
                    // through IInProductContent resolved from the container.
                    control.Callout.DismissCalloutWindow();
                    var inProductContent = ContainerFactoryBase.Container.Resolve<IInProductContent>();
                    inProductContent.OpenHelpLink(control.Callout?.InProductContentFeedbackId);
                }

                // An arrow press and a title drag are recorded only when this press did not start
                // a splitter drag.
                mouseDownOnArrow = !sizing && ArrowHitRectangle.Contains(e.Location);

                if (!sizing)
                {
                    var titleBounds = GetTitleBounds();
                    if (titleBounds.Contains(PointToClient(MousePosition)) && canFloat)
                    {
                        dragRectangle = FloatingWindow.DragRectangle(MousePosition);
                    }
                }

                Invalidate();
            }

            /// <summary>
            /// Relies on ControlStyles.StandardDoubleClick set in the constructor. A double-click
            /// on the title undocks a floatable panel.
            /// </summary>
            protected override void OnDoubleClick(EventArgs e)
            {
                base.OnDoubleClick(e);

                var titleBounds = GetTitleBounds();

                if (canFloat && titleBounds.Contains(PointToClient(MousePosition)))
                {
                    FloatDockedWindow();
                }
            }

            /// <summary>
            /// The title runs from 13 px inside the left edge to 11 px before the arrow glyph, less
            /// the badge width when a badge is shown; it is 42 high. For example, at width 266 with
            /// canFloat and collapsing enabled while expanded, ArrowPoint.X is 216, so the width is
            /// 216 - 11 - 13 = 192.
            /// </summary>
            protected virtual Rectangle GetTitleBounds()
            {
                const int expanderPadding = 11;
                var left = ClientRectangle.Left + 13;
                var right = ArrowPoint.X - expanderPadding - left;

                if (control?.Callout is not null && !HasTabbedParent)
                {
                    using var graphics = Graphics.FromHwnd(this.Handle);
                    // Measured at font size 10 with the same badge type DrawCalloutBadge paints,
                    // so the title stops where the badge begins.
                    var size = FeatureBadge.SizeForFontSize(graphics, 10, control.Callout.BadgeType);
                    right -= size.Width;
                }

                return new Rectangle(left, ClientRectangle.Top - 1, right, 42);
            }

            /// <summary>
            /// Created on first use with a 500 ms automatic delay, and disposed in Dispose.
            /// </summary>
            ToolTipEx ToolTip
            {
                get
                {
                    if (tooltip == null)
                    {
                        tooltip = new ToolTipEx { AutomaticDelay = 500 };
                    }
                    return tooltip;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                // Releasing the mouse during a drag commits it. Otherwise the press and the
                // release must both be on the arrow to toggle collapse. Hover, press and drag
                // state are then cleared in every case.
                base.OnMouseUp(e);

                if (sizing)
                {
                    SplitEnd(true);
                }
                else if (mouseDownOnArrow)
                {
                    if (ArrowHitRectangle.Contains(e.Location))
                    {
                        Collapsed = !Collapsed;
                    }
                }

                mouseDownOnArrow = false;
                dragRectangle = Rectangle.Empty;
                MouseIsOverArrow = false;
                MouseIsOverClose = false;
                Invalidate();
            }

            private void SetToolTip(string toolTipText, bool activate = true)
            {
                ToolTip.SetToolTip(this, toolTipText);
                ToolTip.Active = activate;
            }

            /// <summary>
            /// Updates hover flags and the tooltip, then feeds any splitter drag and any pending
            /// title drag.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                MouseIsOverArrow = ArrowHitRectangle.Contains(e.Location);
                MouseIsOverClose = CloseButtonRectangle.Contains(e.Location);

                if (MouseIsOverArrow)
                {
                    SetToolTip(Collapsed ? Properties.Resources.Expand : Properties.Resources.Collapse);

                }
                else if (MouseIsOverClose && canFloat)
                {
                    SetToolTip(Properties.Resources.Undock);
                }
                else
                {
                    SetToolTip(string.Empty, false);
                }

                //the mouse is over one of the splitters
                if (sizing && SplitterEnabled)
                {
                    // These are parent-client coordinates, built from the client point plus Left
                    // and Top.
                    int screenX = e.X + Left;
                    int screenY = e.Y + Top;
                    // The split line's Y round-trips through SplitMove to the same position. For
                    // example, with Top 200, anchor.Y 2 and e.Y -18, GetSplitSize gives 183 and
                    // r.Y is 180. SplitMove then rebuilds y = 180 - 200 + 2 = -18, which again
                    // yields 183.
                    var r = CalcSplitLine(GetSplitSize(e.X, e.Y), 0);

                    int x = r.X;
                    int y = r.Y;
                    OnSplitterMoving(new SplitterEventArgs(screenX, screenY, x, y));
                }

                //Dragging
                if (!dragRectangle.IsEmpty &&
                    !dragRectangle.Contains(MousePosition) &&
                    !isFloating)
                {
                    dragRectangle = Rectangle.Empty;
                    FloatDockedWindow(MousePosition);

                    Capture = false;

                    user32.SendMessage(floatingWindow.Handle,
                        Messages.Nclbuttondown,
                        (IntPtr)HitTest.Caption,
                        new IntPtr((MousePosition.Y << 16) | (MousePosition.X & 0xFFFF)));
                }
            }

            public event SplitterEventHandler SplitterMoving;

            /// <summary>
            /// Raises SplitterMoving and, during a drag, moves the bar to the reported split line.
            /// </summary>
            private void OnSplitterMoving(SplitterEventArgs sevent)
            {
                if (SplitterMoving != null)
                {
                    SplitterMoving(this, sevent);
                }
                if (sizing)
                {
                    SplitMove(sevent.SplitX, sevent.SplitY);
                }
            }

            public event SplitterEventHandler SplitterMoved;

            /// <summary>
            /// ApplySplitPosition calls this after SplitEnd has already cleared sizing, so on that
            /// path only the event is raised.
            /// </summary>
            private void OnSplitterMoved(SplitterEventArgs sevent)
            {
                if (SplitterMoved != null)
                {
                    SplitterMoved(this, sevent);
                }
                if (sizing)
                {
                    SplitMove(sevent.SplitX, sevent.SplitY);
                }
            }

            /// <summary>
            /// Filter for Prev and Next, so splitter limits consider only shown, expanded
            /// neighbours.
            /// </summary>
            private static bool IsVisibleAndNotCollapsed(SidePanelHost sidePanelHost)
            {
                return sidePanelHost.Visible
                       && !sidePanelHost.Collapsed;
            }

            private SidePanelHost Prev => FindPrev(IsVisibleAndNotCollapsed);

            /// <summary>
            /// Walks panelHosts (AddControl order) backwards from this host. It requires the parent
            /// to be a CollapsibleControl for the cast. A host missing from the list gets index -1,
            /// and the result is null.
            /// </summary>
            internal SidePanelHost FindPrev(Func<SidePanelHost, bool> filter)
            {
                for (var index = ((CollapsibleControl)Parent).panelHosts.IndexOf(this); index > 0; index--)
                {
                    var item = ((CollapsibleControl)Parent).panelHosts[index - 1];
                    if (filter(item))
                    {
                        return item;
                    }
                }
                return null;
            }

            internal SidePanelHost Next => FindNext(IsVisibleAndNotCollapsed);

            /// <summary>
            /// AddControl brings each new host to front, giving later hosts lower child indexes;
            /// stepping down the indexes therefore finds hosts added after this one.
            /// </summary>
            internal SidePanelHost FindNext(Func<SidePanelHost, bool> filter)
            {
                //remember, zorder is (bottom = [count - 1] to top = [0])
                //so we are going up the ZOrder
                for (int index = Parent.Controls.GetChildIndex(this, false) - 1; (index >= 0); index--)
                {
                    var item = Parent.Controls[index] as SidePanelHost;
                    if (item != null && filter(item))
                    {
                        return item;
                    }
                }
                return null;
            }

            /// <summary>
            /// Starts a drag only with a CollapsibleControl parent and a press within the grab zone
            /// of a host below the top. Limits are first set by counting 42 px per visible host,
            /// then narrowed by the actual neighbours. For example, with a parent height of 600,
            /// three visible hosts and this one second, MinTopLocation is 42 and MaxSize is 516.
            /// With the next host at Top 450, MaxSize becomes 408.
            /// </summary>
            void SplitBegin(int x, int y)
            {
                var collapsibleControl = Parent as CollapsibleControl;
                if (collapsibleControl != null)
                {
                    sizing = y < (SplitterHeight + 3) && SplitterEnabled && Top > 0;
                    // sizing is true when the mouse is not over the arrow button and is over the actual splitter bar
                    if (sizing)
                    {
                        // Both counts include hidden-aware filtering. The first counts this host
                        // and all after it in panelHosts; the second counts only the hosts before
                        // it.
                        var visibleNeighbours = collapsibleControl.panelHosts.SkipWhile(h => h != this).Count(h => h.Visible);
                        var visibleNeighboursAfter = collapsibleControl.panelHosts.TakeWhile(h => h != this).Count(h => h.Visible);

                        MinSize = 42;
                        MinTopLocation = (42) * (visibleNeighboursAfter);
                        MaxSize = Parent.Height - (42 * (visibleNeighbours));

                        var prev = Prev;
                        if (prev != null)
                        {
                            MinTopLocation = prev.Top + prev.MinSize;
                        }

                        var next = Next;
                        if (next != null)
                        {
                            MaxSize = next.Top - 42;
                        }
                    }

                    // A drag where MinTopLocation is not below MaxSize has no room to move and is
                    // dropped.
                    if (sizing && MinTopLocation < MaxSize)
                    {
                        anchor = new Point(x, y);
                        splitSize = GetSplitSize(x, y);
                        if (splitterMessageFilter == null)
                        {
                            splitterMessageFilter = new SplitterMessageFilter(this);
                        }

                        // Adds the filter on every drag; SplitEnd removes it and clears the field.
                        // Capture keeps mouse messages coming while the pointer is over other
                        // hosts.
                        Application.AddMessageFilter(splitterMessageFilter);
                        Capture = true;
                        DrawSplitBar(1);
                    }
                    else
                    {
                        sizing = false;
                    }
                }
            }

            /// <summary>
            /// The bar is erased before sizing is cleared, because DrawSplitHelper draws nothing
            /// once sizing is false. A cancel (Escape) or a splitter disabled mid-drag only erases
            /// the bar and leaves the layout unchanged.
            /// </summary>
            private void SplitEnd(bool accept)
            {
                if (!SplitterEnabled)
                {
                    accept = false;
                }

                DrawSplitBar(3);
                sizing = false;
                Capture = false;
                if (splitterMessageFilter != null)
                {
                    Application.RemoveMessageFilter(splitterMessageFilter);
                    splitterMessageFilter = null;
                }

                if (accept)
                {
                    ApplySplitPosition(splitSize);
                }

                anchor = Point.Empty;
            }

            /// <summary>
            /// Applies the split position.
            /// </summary>
            /// <param name="value">The value.</param>
            private void ApplySplitPosition(int value)
            {
                value = Math.Min(value, maxSize);
                value = Math.Max(value, minSize);

                splitSize = value;

                DrawSplitBar(3);

                int newSize = Bottom - value + SplitterHeight / 2;

                int weightChange = (Collapsed ? 42 : DockHeight) - newSize;

                // A height of 48 or less (42 plus the splitter, or 42 for fixed-size panels)
                // collapses the host and keeps its old DockHeight for the next expand.
                if (newSize <= 42 + (FixedSize ? 0 : SplitterHeight))
                {
                    Collapsed = true;
                }
                else
                {
                    Collapsed = false;
                    DockHeight = newSize;
                }

                if (Prev != null && !Prev.FixedSize && Prev.Dock != DockStyle.Fill)
                {
                    Prev.DockHeight += weightChange;
                }

                Parent.PerformLayout();

                // Reports the host's position after the parent layout has run.
                OnSplitterMoved(new SplitterEventArgs(Left, Top - (SplitterHeight / 2), Left, Top));
            }

            /// <summary>
            /// Converts parent coordinates back to client coordinates by adding anchor, and redraws
            /// only when the clamped position actually changed.
            /// </summary>
            private void SplitMove(int x, int y)
            {
                var ss = GetSplitSize(x - Left + anchor.X, y - Top + anchor.Y);
                if (splitSize != ss)
                {
                    splitSize = ss;
                    DrawSplitBar(2);
                }

            }

            /// <summary>
            /// Draws the split bar.
            /// </summary>
            /// <param name="mode">The mode.</param>
            /// <remarks>
            /// mode 1 = start
            /// mode 2 = move
            /// mode 3 = end
            /// </remarks>
            private void DrawSplitBar(int mode)
            {
                if (mode != 1 && lastDrawSplit != -1)
                {
                    DrawSplitHelper(lastDrawSplit);
                    lastDrawSplit = -1;
                }
                else if (mode != 1 && lastDrawSplit == -1)
                {
                    return;
                }

                if (mode != 3)
                {
                    DrawSplitHelper(splitSize);
                    lastDrawSplit = splitSize;
                    return;
                }

                if (lastDrawSplit != -1)
                {
                    DrawSplitHelper(lastDrawSplit);
                }

                lastDrawSplit = -1;
            }

            /// <summary>
            /// Creates the halftone hbrush.
            /// </summary>
            /// <returns></returns>
            private static IntPtr CreateHalftoneHbrush()
            {
                var grayPattern = new short[8];
                for (var i = 0; i < 8; i++)
                {
                    grayPattern[i] = (short)(0x5555 << (i & 1));
                }

                var bmp = gdi32.CreateBitmap(8, 8, 1, 1, grayPattern);
                var lb = new LOGBRUSH();
                lb.lbColor = (uint)ColorTranslator.ToWin32(Color.Black);
                lb.lbStyle = BrushStyle.BS_PATTERN; // 3
                lb.lbHatch = (nuint)bmp.ToInt64();
                IntPtr brush = gdi32.CreateBrushIndirect(ref lb);
                gdi32.DeleteObject(new HANDLE(null, bmp));
                return brush;
            }

            /// <summary>
            /// Draws the split helper.
            /// </summary>
            /// <param name="splitSize">Size of the split.</param>
            private void DrawSplitHelper(int splitSize)
            {
                if (!sizing)
                {
                    return;
                }

                var r = CalcSplitLine(splitSize, SplitterHeight);

                var parentHandle = Parent.Handle;
                var parentDC = user32.GetDCEx(new HANDLE(this, Parent.Handle), user32.NullHandleRef, DeviceContextValues.Cache | DeviceContextValues.LockWindowUpdate);
                var halftoneHbrush = CreateHalftoneHbrush();
                var saveBrush = gdi32.SelectObject(new HANDLE(Parent, parentDC), new HANDLE(null, halftoneHbrush));
                gdi32.PatBlt(new HANDLE(Parent, parentDC), r.X, r.Y, r.Width, r.Height, 0x005A0049); //PATINVERT
                gdi32.SelectObject(new HANDLE(Parent, parentDC), new HANDLE(null, saveBrush));

                gdi32.DeleteObject(new HANDLE(null, halftoneHbrush));
                user32.ReleaseDC(new HANDLE(Parent, parentHandle), new HANDLE(null, parentDC));
            }

            /// <summary>
            /// A full-width bar of splitter height centred on the split position, in parent
            /// coordinates. For example, splitSize 183 gives Y 180 with height 6.
            /// </summary>
            private Rectangle CalcSplitLine(int splitSize, int minWeight)
            {
                var bounds = Bounds;
                return new Rectangle(bounds.Left, splitSize - SplitterHeight / 2, bounds.Width, SplitterHeight);
            }


            /// <summary>
            /// Negative values become 0, as when the parent is shorter than 42 px per visible host.
            /// </summary>
            private int MaxSize
            {
                get { return maxSize; }
                set
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    maxSize = value;
                }
            }

            /// <summary>
            /// Lowest split position allowed in the current drag, set by SplitBegin.
            /// </summary>
            private int MinTopLocation { get; set; }

            /// <summary>
            /// Gets or sets the size of the min.
            /// </summary>
            /// <value>The size of the min.</value>
            public int MinSize
            {
                get
                {
                    if (minSize < control.MinSize && !Collapsed)
                    {
                        return control.MinSize;
                    }
                    return minSize;
                }
                private set
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    minSize = value;
                }
            }

            /// <summary>
            /// Gets the size of the split.
            /// </summary>
            /// <param name="x">The x.</param>
            /// <param name="y">The y.</param>
            /// <returns></returns>
            private int GetSplitSize(int x, int y)
            {
                int delta = y - anchor.Y;
                int result = Top + (SplitterHeight / 2) + delta;
                if (result > MaxSize)
                {
                    result = MaxSize;
                }
                if (result < MinTopLocation)
                {
                    result = MinTopLocation;
                }
                return result;
            }

            /// <summary>
            /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown"></see> event.
            /// </summary>
            /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"></see> that contains the event data.</param>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                if (e.KeyCode == Keys.Escape)
                {
                    SplitEnd(false);
                }
            }

            /// <summary>
            /// Moves the panel into the floating window at the panel's starting size. Hiding the
            /// host drops it from the parent's layout, which only places visible hosts. State is
            /// saved before the window shows, and a default mousePosition is used for button and
            /// double-click undocking.
            /// </summary>
            private void FloatDockedWindow(Point mousePosition = default(Point))
            {
                EnsureFloatingWindow();

                control.Visible = true;
                isFloating = true;
                var size = control.UndockedStartingSize;
                floatingWindow.Controls.Add(control);
                floatingWindow.Deactivate += control.OnParentDeactivate;
                // A panel with a bottom button panel gets 1 px of bottom padding in the window.
                if (control.HasBottomButtonPanel)
                {
                    floatingWindow.Padding = new Padding(floatingWindow.Padding.Left,
                                                         floatingWindow.Padding.Top,
                                                         floatingWindow.Padding.Right, 1);
                }

                Visible = false;
                control.SaveFloatingState(GetFloatingState());
                floatingWindow.Show(FindForm(), mousePosition, size);

                FloatingChanged?.Invoke(this, EventArgs.Empty);

                DispatchLocationChangedMessage();
            }

            /// <summary>
            /// Moves the panel back only if floating, showing it unless collapsed. Update reapplies
            /// the command's visibility to the host. With reset, the window location and the saved
            /// state are cleared even when not floating. FloatingChanged is raised in every case.
            /// </summary>
            public void DockFloatingWindow(bool reset = false)
            {
                if (isFloating)
                {
                    floatingWindow.Visible = false;
                    control.Visible = !collapsed;
                    Controls.Add(control);
                    floatingWindow.Deactivate -= control.OnParentDeactivate;
                    Visible = true;
                    isFloating = false;
                    control.SaveFloatingState(GetFloatingState());
                    Update(Command);
                }
                if (reset)
                {
                    if (floatingWindow != null)
                    {
                        floatingWindow.Location = Point.Empty;
                    }
                    control.ResetFloatingState();
                }

                FloatingChanged?.Invoke(this, EventArgs.Empty);

                DispatchLocationChangedMessage();
            }

            /// <summary>
            /// Empty hook for subclasses, called after each float or dock change.
            /// </summary>
            protected virtual void DispatchLocationChangedMessage()
            {
            }

            /// <summary>
            /// Returns false while docked. Otherwise it activates the floating window and focuses
            /// the host.
            /// </summary>
            public bool FocusFloatingWindow()
            {
                if (!isFloating)
                {
                    return false;
                }
                floatingWindow.Activate();

                Focus();

                return true;
            }

            /// <summary>
            /// Skipped in design mode. An Empty size or location means nothing was saved. A saved
            /// location is offset by the form's location.
            /// </summary>
            private void RestoreFloatingState()
            {
                if (IDE.DesignMode)
                {
                    return;
                }
                EnsureFloatingWindow();

                FloatingState floatingState = control.LoadFloatingState();
                if (floatingState == null)
                {
                    return;
                }

                if (floatingState.Size != Size.Empty)
                {
                    floatingWindow.Size = floatingState.Size;
                }
                if (floatingState.Location != Point.Empty)
                {
                    Form form = FindForm();
                    if (form != null)
                    {
                        floatingWindow.Location = new Point(
                            floatingState.Location.X + form.Location.X,
                            floatingState.Location.Y + form.Location.Y);
                    }
                }

                // Floats only when saved as floating and not already floating, so repeated calls
                // from OnCreateControl and Update do not re-add the panel. This mirrors
                // FloatDockedWindow without showing the window; if the result is off screen, it
                // docks back with reset.
                if (!isFloating && floatingState.IsFloating)
                {
                    control.Visible = true;
                    isFloating = true;
                    floatingWindow.Controls.Add(control);
                    floatingWindow.Deactivate += control.OnParentDeactivate;
                    Visible = false;
                    control.SaveFloatingState(GetFloatingState());
                    if (command != null)
                    {
                        command.Update(null);
                    }
                    if (!floatingWindow.IsOnScreen())
                    {
                        DockFloatingWindow(true);
                    }

                    DispatchLocationChangedMessage();
                }
            }

            protected override void OnCreateControl()
            {
                base.OnCreateControl();
                RestoreFloatingState();
            }

            /// <summary>
            /// Creates the window once. Resize and move handlers keep the saved state current. A
            /// user close is cancelled and turned into docking, after which the main form is
            /// activated; other close reasons proceed.
            /// </summary>
            private void EnsureFloatingWindow()
            {
                if (floatingWindow == null)
                {
                    floatingWindow = CreateFloatingWindow();
                    InitializeFloatingWindow(floatingWindow);

                    floatingWindow.SizeChanged += (sender, args) => control.SaveFloatingState(GetFloatingState());
                    floatingWindow.LocationChanged += (sender, args) => control.SaveFloatingState(GetFloatingState());

                    floatingWindow.FormClosing += (sender, args) =>
                    {
                        if (args.CloseReason == CloseReason.UserClosing)
                        {
                            args.Cancel = true;
                            DockFloatingWindow();

                            FindForm().Activate();
                        }
                    };
                }
            }

            /// <summary>
            /// Subclasses may supply their own window; the header heights and callout come from the
            /// panel.
            /// </summary>
            protected virtual FloatingWindow CreateFloatingWindow()
            {
                return FloatingWindow.Create(FindForm(), Text, control.HeaderTitleHeight, control.HeaderTotalHeight, control.Callout);
            }

            protected virtual void InitializeFloatingWindow(FloatingWindow window)
            {
            }

            /// <summary>
            /// Reports Empty location and size without a window, which RestoreFloatingState reads
            /// as nothing saved.
            /// </summary>
            private FloatingState GetFloatingState()
            {
                return new FloatingState
                {
                    IsFloating = isFloating,
                    Location = floatingWindow == null ? Point.Empty : floatingWindow.Location,
                    Size = floatingWindow == null ? Size.Empty : floatingWindow.Size
                };
            }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="SidePanelHost"/> is collapsed.
            /// </summary>
            /// <value><c>true</c> if collapsed; otherwise, <c>false</c>.</value>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool Collapsed
            {
                get => collapsed;
                // Runs only on a real change, inside SuspendLayout with ResumeLayout in finally.
                // Analytics are logged and a callout is dismissed on expand only while the host is
                // visible. Padding is recomputed because HeaderTitleHeight depends on collapsed.
                // The panel is hidden while collapsed, and focus moves into it unless already
                // inside.
                set
                {
                    if (collapsed != value)
                    {
                        SuspendLayout();
                        try
                        {
                            collapsed = value;

                            if (Visible)
                            {
                                if (control.Command != null)
                                {
                                    ContainerFactoryBase.Container.Resolve<IAnalyticsSession>().ToggleTracker
                                        .Add(control.Command.ToString(), "Expanded", !collapsed);
                                }

                                if (!collapsed && control.Callout is not null)
                                {
                                    control.Callout.DismissCalloutWindow();
                                }
                            }

                            Padding = new Padding(0, HeaderTitleHeight, 0, 0);
                            if (Parent != null)
                            {
                                Parent.PerformLayout();
                                Parent.Invalidate(true);
                            }
                            control.Visible = !collapsed;
                            if (!IsFocused)
                            {
                                control.Focus();
                            }
                        }
                        finally
                        {
                            ResumeLayout();
                        }
                    }
                }
            }

            /// <summary>
            /// Logs a Visible toggle only on an actual change and only with a command. Hiding or
            /// showing an expanded host is also logged as Expanded, so hiding counts as collapsing.
            /// </summary>
            protected override void OnVisibleChanged(EventArgs e)
            {
                var visible = Visible;
                if (lastVisible != visible
                    && control.Command != null)
                {
                    ContainerFactoryBase.Container.Resolve<IAnalyticsSession>().ToggleTracker
                        .Add(control.Command.ToString(), nameof(Visible), visible);

                    if (!collapsed)
                    {
                        ContainerFactoryBase.Container.Resolve<IAnalyticsSession>().ToggleTracker
                            .Add(control.Command.ToString(), "Expanded", visible);
                    }

                    lastVisible = visible;
                }
                base.OnVisibleChanged(e);
            }

            /// <summary>
            /// Text is painted last, so it lies over the header fill, arrow, icon and badge.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                PaintHeaderBackground(e.Graphics);

                PaintSplitter(e.Graphics);
                DrawArrow(e.Graphics);
                PaintCloseButton(e);
                DrawCalloutBadge(e);
                DrawHeaderText(e);
            }

            /// <summary>
            /// When true, no badge is drawn or hit-tested, and the top border line is skipped for
            /// the first visible host.
            /// </summary>
            private bool HasTabbedParent => Parent?.Parent is ICollapsibleControlTabs;
            
            protected virtual Rectangle CalloutBadgeRectangle
            {
                // Sits just left of the arrow hit rectangle, 2 px higher. For example, with the
                // arrow at x 212, a badge of width w sits at (212 - w, 11).
                get
                {
                    if (HasTabbedParent || control?.Callout is null)
                    {
                        return Rectangle.Empty;
                    }

                    var size = GetFeatureBadgeSize();
                    var location = ArrowHitRectangle.TopLeft();
                    location.Offset(-size.Width, -2);
                    return new Rectangle(location, size);
                }
            }

            /// <summary>
            /// Measured on each call with a new Graphics, disposed at the end of the method.
            /// </summary>
            protected Size GetFeatureBadgeSize()
            {
                if (control.Callout == null)
                {
                    return Size.Empty;
                }

                using var graphic = CreateGraphics();
                return FeatureBadge.SizeForFontSize(graphic, 10, control.Callout.BadgeType);
            }

            private void DrawCalloutBadge(PaintEventArgs paintEventArgs)
            {
                if (control.Callout is null || HasTabbedParent)
                {
                    return;
                }

                paintEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                FeatureBadge.PaintAtFontSize(paintEventArgs.Graphics,
                    CalloutBadgeRectangle.TopLeft(),
                    10,
                    control.Callout.BadgeType);
            }

            protected virtual void DrawHeaderText(PaintEventArgs e)
            {
                MetroRenderer.DrawHeaderText(e.Graphics, Text, GetTitleBounds(), true);
            }

            private void PaintHeaderBackground(Graphics graphics)
            {
                Painter.PaintAppBackground(graphics, FindForm(), this, new Rectangle());
            }
            /// <summary>
            /// Nothing is drawn when the panel cannot collapse. The glyph points left when
            /// collapsed and down when expanded.
            /// </summary>
            private void DrawArrow(Graphics graphics)
            {
                if (!Control.CanCollapse)
                {
                    return;
                }

                using (var brush = new SolidBrush(Color.Transparent))
                {
                    graphics.FillRectangle(brush, ArrowHitRectangle);
                }

                MetroRenderer.DrawDropDownArrow(
                    graphics,
                    ArrowPoint,
                    ArrowColor,
                    Collapsed ? ArrowDirection.Left : ArrowDirection.Down);
            }

            /// <summary>
            /// Pressed takes precedence over hover, which takes precedence over the normal colour.
            /// </summary>
            private Color ArrowColor
            {
                get
                {
                    if (mouseDownOnArrow)
                    {
                        return ColorTable.CaptionGlyphPushedColor;
                    }
                    return MouseIsOverArrow ? ColorTable.CaptionGlyphHoverColor : ColorTable.FloatingWindowArrowNormalColor;
                }
            }

            private Color CloseButtonColor
            {
                get
                {
                    return MouseIsOverClose ? ColorTable.CaptionGlyphHoverColor : ColorTable.FloatingWindowArrowNormalColor;
                }
            }

            /// <summary>
            /// Centres a glyph of 8x5 (down) or 5x8 (left) in the 16x16 hit rectangle, e.g.
            /// (216,18) for a rectangle at (212,13) when expanded. Without collapsing, it returns
            /// the right edge, so the title bounds extend there.
            /// </summary>
            private Point ArrowPoint
            {
                get
                {
                    if (!Control.CanCollapse)
                    {
                        return new Point(ClientRectangle.Right, 0);
                    }

                    int w = Collapsed ? 5 : 8;
                    int h = Collapsed ? 8 : 5;
                    return ArrowHitRectangle.TopLeft() + new Size((ArrowHitRectangle.Width - w) / 2, (ArrowHitRectangle.Height - h) / 2);
                }
            }

            /// <summary>
            /// 16x16, 13 px from the top and 8 px left of the button area (46 px with the undock
            /// icon, otherwise 22). Empty when collapsing is off, so hit tests fail.
            /// </summary>
            private Rectangle ArrowHitRectangle
            {
                get
                {
                    if (!Control.CanCollapse)
                    {
                        return Rectangle.Empty;
                    }

                    var buttonsWidth = canFloat ? 46 : 22;
                    return new Rectangle(new Point(ClientRectangle.Right - buttonsWidth - 8, ClientRectangle.Top + 13), new Size(16, 16));
                }
            }

            /// <summary>
            /// The undock icon's area; clicks there act only when canFloat.
            /// </summary>
            protected Rectangle CloseButtonRectangle => new Rectangle(ClientRectangle.Right - 32, ClientRectangle.Top + 14, 12, 13);

            private void PaintCloseButton(PaintEventArgs e)
            {
                if (!canFloat)
                {
                    return;
                }
                MetroRenderer.DrawDockIcon(e.Graphics, CloseButtonRectangle, CloseButtonColor);
            }

            /// <summary>
            /// Fills the header with the title colour, then draws the bottom border line, and the
            /// top one unless it is suppressed under a tabbed parent.
            /// </summary>
            private void PaintSplitter(Graphics graphics)
            {
                var titleRectangle = new Rectangle(0, 0, ClientRectangle.Width, HeaderTotalHeight);
                using (SolidBrush backgroundBrush = new SolidBrush(MetroTheme.ColorTable.WindowTitleColor))
                {
                    graphics.FillRectangle(backgroundBrush, titleRectangle);
                }

                if (Collapsed)
                {
                    titleRectangle.Height = 42;
                }

                using (var borderPen = new Pen(MetroTheme.ColorTable.StageSplitterColor))
                {
                    if (!HasTabbedParent || FindPrev(sidePanelHost => sidePanelHost.Visible) != null)
                    {
                        graphics.DrawLine(borderPen, titleRectangle.Left, titleRectangle.Top, titleRectangle.Width, titleRectangle.Top);
                    }
                    graphics.DrawLine(borderPen, titleRectangle.Left, titleRectangle.Bottom - 1, titleRectangle.Width, titleRectangle.Bottom - 1);
                }
            }

            /// <summary>
            /// Gets or sets the text associated with this control.
            /// </summary>
            /// <returns>The text associated with this control.</returns>
            public override string Text
            {
                // Prefers the command's text, then the panel's. The setter stores base text, which
                // the getter ignores while a command is set.
                get
                {
                    if (command != null)
                    {
                        return command.Text;
                    }
                    return control.Text;
                }
                set => base.Text = value;
            }

            /// <summary>
            /// Gets the control.
            /// </summary>
            /// <value>The control.</value>
            public SidePanelBase Control
            {
                get { return control; }
            }

            /// <summary>
            /// Installed only during a splitter drag. It swallows messages 256 to 264 (the range
            /// starting at WM_KEYDOWN) by returning true, so keys reach no control. An Escape
            /// key-down cancels the drag, and other messages pass through.
            /// </summary>
            private sealed class SplitterMessageFilter : IMessageFilter
            {
                private readonly SidePanelHost owner;

                public SplitterMessageFilter(SidePanelHost splitter)
                {
                    owner = splitter;
                }

                [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
                public bool PreFilterMessage(ref Message m)
                {
                    if (m.Msg is < 256 or > 264)
                    {
                        return false;
                    }
                    if (m.Msg == 256 && (int)m.WParam == (int)Keys.Escape)
                    {
                        owner.SplitEnd(false);
                    }

                    return true;
                }
            }
        }
    }
}
