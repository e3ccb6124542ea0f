/*
 * Stacks SidePanelHost panels vertically and fills its client area with them in OnLayout.
 * AddControl registers hosts in panelHosts, whose order drives layout and FindPrev, and brings
 * each to front so z-order supports FindNext. Layout picks one expanded host to fill the remaining
 * space, places Top-docked hosts from the top and Bottom-docked hosts from the bottom, and
 * reserves 42 px for every host still to be placed. It also shows or hides the parent by whether
 * any panel is visible, and raises CollapsedTitleChanged after each layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Autofac;

namespace Zaldaren.Windows.Forms
{
    public partial class CollapsibleControl : Panel
    {
        public const int SplitterHeight = 6;
        public const int DefaultPanelWidth = 266;

        public event EventHandler CollapsedTitleChanged;
        /// <summary>
        /// Hosts in AddControl order; SidePanelHost walks it in FindPrev and SplitBegin.
        /// </summary>
        private readonly List<SidePanelHost> panelHosts = new List<SidePanelHost>();

        public CollapsibleControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
        }

        public string CollapsedTitle
        {
            // Under a tabbed parent, the tabs supply the title. Otherwise the visible hosts' texts
            // are joined, e.g. "A, B". Every child must be a SidePanelHost or the Cast throws.
            get
            {
                if (Parent is ICollapsibleControlTabs tabs)
                {
                    return tabs.CollapsedTitle;
                }
                return string.Join(", ", Controls.Cast<SidePanelHost>().Where(sph => sph.Visible).Select(sph => sph.Text));
            }
        }

        private void OnCollapsedTitleChanged(EventArgs e)
        {
            CollapsedTitleChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Docks every host with reset, which clears saved floating positions, then asks each
        /// command to update.
        /// </summary>
        public void RedockAllWindows()
        {
            foreach (SidePanelHost host in Controls)
            {
                host.DockFloatingWindow(true);
                host.Command?.Update(null);
            }
        }

        /// <summary>
        /// The Default Size to be shown in the designer
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(DefaultPanelWidth, 100); }
        }

        /// <summary>
        /// Adds the control to the collapsible section.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="canFloat">if set to <c>true</c> [can float].</param>
        /// <param name="dock">The dock.</param>
        /// <param name="dockHeight">Height of the dock.</param>
        /// <param name="collapsed">if set to <c>true</c> [collapsed].</param>
        /// <returns>Adds the control to the collapsible section.</returns>
        /// <exception cref="ArgumentNullException">control</exception>
        public SidePanelHost AddControl(SidePanelBase control, bool canFloat, DockStyle dock, int dockHeight, bool collapsed = false)
        {
            if (control == null)
            {
                throw new ArgumentNullException(nameof(control));
            }

            var host = CreateSidePanelHost(control, canFloat, dockHeight);
            panelHosts.Add(host);

            if (control.Callout != null)
            {
                control.Callout.BaseLocationComponent =
                    new CalloutBaseLocationControl(host);
            }

            Controls.Add(host);
            // Collapsed is set after the host has a parent, so the setter's parent layout runs.
            host.Collapsed = collapsed;
            host.Dock = dock;
            host.AutoSize = false;

            // important to call this on the host, and to call it after everything has been set above
            host.BringToFront();

            return host;
        }

        /// <summary>
        /// Create sidepanel Host
        /// </summary>
        /// <param name="control"></param>
        /// <param name="canFloat"></param>
        /// <param name="dockHeight"></param>
        /// <returns>SidePanelHost</returns>
        protected virtual SidePanelHost CreateSidePanelHost(SidePanelBase control, bool canFloat, int dockHeight)
        {
            return new SidePanelHost(control, canFloat, dockHeight);
        }

        /// <summary>
        /// Sets the parent visible first, since a host reports Visible false while any parent is
        /// hidden. It then hides the parent when nothing is visible, or follows the tabs'
        /// HasVisiblePanels and relayouts the grandparent.
        /// </summary>
        private IList<SidePanelHost> GetSidePanels()
        {
            //fix workflow where command changing visibility does not change collapsible control.visibility
            Parent.Visible = true;

            var panels = Controls.OfType<SidePanelHost>().Where(c => c.Visible).ToList();

            if (Parent is ICollapsibleControlTabs tabs)
            {
                Parent.Visible = tabs.HasVisiblePanels;
                Parent.Parent.PerformLayout();
            }
            else
            {
                Parent.Visible = panels.Any();
            }

            return panels;
        }

        /// <summary>
        /// Raises the <see cref="E:Layout">Layout</see> event.
        /// </summary>
        /// <param name="levent">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // A host gets a splitter only if it is visible, not fixed-size, and the visible host
            // before it is not fixed-size.
            bool calculateSplitterEnabled(SidePanelHost sidePanelHost)
            {
                var prev = sidePanelHost.FindPrev(sidePanel => sidePanel.Visible);
                var prevCollapsed = prev?.FixedSize ?? false;
                return !sidePanelHost.FixedSize && sidePanelHost.Visible && !prevCollapsed;
            }

            if (Parent == null || !IsHandleCreated || DesignMode)
            {
                base.OnLayout(levent);
                return;
            }
            var panels = GetSidePanels().OrderBy(panelHosts.IndexOf).ToList();
            var docked = panels.Where(c => !c.Collapsed).ToList();
            var rect = ClientRectangle;

            // The fill host is chosen in order: the first Fill, then the first non-fixed, then the
            // first non-Top, then the last expanded host. Its splitter is turned off.
            var finisher = docked.FirstOrDefault(c => c.Dock == DockStyle.Fill) ??
                           docked.FirstOrDefault(c => !c.FixedSize) ??
                           docked.FirstOrDefault(c => c.Dock != DockStyle.Top) ??
                           docked.LastOrDefault();

            if (finisher != null)
            {
                finisher.SplitterEnabled = false;
            }

            var dockStyles = new List<Tuple<SidePanelHost, DockStyle>>();
            var hasHitFill = false;

            foreach (var panel in panels)
            {
                var dockStyle = panel.Dock;

                if (panel == finisher)
                {
                    dockStyle = DockStyle.Fill;
                    hasHitFill = true;
                }

                if (dockStyle == DockStyle.Fill && panel.Collapsed)
                {
                    dockStyle = hasHitFill ? DockStyle.Bottom : DockStyle.Top;
                }

                // Hosts before the fill host, or all hosts when none fills, are laid out as Top.
                // Hosts after it keep their Dock, except a collapsed Fill host, which becomes
                // Bottom.
                if (finisher == null || !hasHitFill)
                {
                    dockStyle = DockStyle.Top;
                }
                
                dockStyles.Add(Tuple.Create(panel, dockStyle));
            }
            // Reserves 42 px per host, plus the fill host's minimum beyond 42 when it is expanded.
            // For example, with three hosts and a fill minimum of 200: 126 + 158 = 284. The first
            // Top host subtracts 42, giving 242, so in a 600 px area its height is capped at 358.
            var fillHeight = dockStyles.Count*42
                             + (finisher?.Collapsed != false ? 0 : ((finisher?.Control?.MinimumDockHeight(rect.Width) ?? 0) - 42));
            foreach (var pair in dockStyles.Where(t => t.Item2 == DockStyle.Top))
            {
                var sidePanelHost = pair.Item1;
                fillHeight -= 42;
                sidePanelHost.SplitterEnabled = calculateSplitterEnabled(sidePanelHost);
                int maxDockHeight = rect.Height - fillHeight;
                var height = sidePanelHost.Collapsed
                    ? 42
                    : Math.Min(
                        Math.Max(sidePanelHost.Control.MinimumDockHeight(rect.Width) ?? 0, sidePanelHost.DockHeight),
                        maxDockHeight);
                sidePanelHost.SetBounds(rect.Left, rect.Top, rect.Width, height);
                rect = rect.TrimTop(height);
            }

            // Bottom hosts are placed in reverse, so the last one sits lowest.
            foreach (var pair in dockStyles.Where(t => t.Item2 == DockStyle.Bottom).Reverse())
            {
                var sidePanelHost = pair.Item1;
                fillHeight -= 42;
                sidePanelHost.SplitterEnabled = calculateSplitterEnabled(sidePanelHost);
                int maxDockHeight = rect.Height - fillHeight;
                var height = sidePanelHost.Collapsed
                    ? 42
                    : Math.Min(
                        Math.Max(sidePanelHost.Control.MinimumDockHeight(rect.Width) ?? 0, sidePanelHost.DockHeight),
                        maxDockHeight);
                sidePanelHost.SetBounds(rect.Left, rect.Bottom - height, rect.Width, height);
                rect = rect.TrimBottom(height);
            }

            // The fill host takes whatever rectangle remains after the Top and Bottom hosts.
            finisher?.SetBounds(rect.Left, rect.Top, rect.Width, rect.Height);

            Invalidate(new Rectangle(0, 0, 1, Height), false);
            OnCollapsedTitleChanged(EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Painter.PaintAppBackground(e.Graphics, FindForm(), this, new Rectangle());
        }
    }
}
