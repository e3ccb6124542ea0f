/*
 * A panel that draws a tab header for an ITabStripHost and sends clicks back to it. When the host
 * is displayed, OnPaint draws a gradient background, the tabs and a collapse arrow. When the host
 * is collapsed, it draws a plain control-coloured background with only the arrow. With no host it
 * draws just the gradient. A click on a tab makes it the host's selected tab, and a click in the
 * rightmost 20 pixels asks the host to change its display when the arrow is shown. Parent changes
 * are tracked to learn whether any ancestor docks left, and that turns the arrow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Windows.Forms
{
    public sealed partial class TabStrip : Panel
    {
        /// <summary>
        /// Mouse handling, Tabs and PaintArrow all read Host without a null check. It must be set
        /// before the strip is clicked or shown with its arrow.
        /// </summary>
        private ITabStripHost host;

        public TabStrip()
        {
            tabs = new List<TabStripTab>();
            // Redrawing on every resize keeps the gradient, the single-tab bar and the arrow
            // position in step with the new size.
            ResizeRedraw = true;
        }

        public ITabStripHost Host
        {
            get
            {
                return host;
            }
            set
            {
                // Assigning a host neither repaints nor reloads the tabs. The tabs are reloaded on
                // the next read of Tabs.
                host = value;
            }
        }

        public void UpdateTabs()
        {
            // This only invalidates. The tab wrappers are rebuilt lazily, during paint, when the
            // counts differ.
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Hit-testing uses the bounds each tab recorded during the last paint. Before the
            // first paint every tab has zero width, so no tab is hit.
            if (Host.Displayed)
            {
                foreach (TabStripTab tab in Tabs)
                {
                    if (tab.Bounds.Contains(e.Location))
                    {
                        Host.SelectedTab = tab.Panel;
                        // Returning here means a click on a tab never also triggers the arrow
                        // zone.
                        return;
                    }
                }
            }

            // The arrow zone is tested whether or not the host is displayed. This is how a
            // collapsed host is reopened from the strip.
            if (ShowCloseArrow && e.X > Width - 20)
            {
                Host.NotifyDisplayChangeRequested();
            }
        }

        /// <summary>
        /// The colour properties are hidden from the designer and not serialized. A new value shows
        /// only on the next paint, because the setters do not invalidate.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ColorBackGradientTop
        {
            get
            {
                return colorbackgradienttop;
            }
            set
            {
                colorbackgradienttop = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ColorBackGradientBottom
        {
            get
            {
                return colorbackgradientbottom;
            }
            set
            {
                colorbackgradientbottom = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ColorLightLines
        {
            get
            {
                return colorlightlines;
            }
            set
            {
                colorlightlines = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ColorDarkLines
        {
            get
            {
                return colordarklines;
            }
            set
            {
                colordarklines = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ColorSelectedTab
        {
            get
            {
                return colorselectedtab;
            }
            set
            {
                colorselectedtab = value;
            }
        }

        /// <summary>
        /// Set only by CheckDocking. PaintArrow uses it to turn the arrow.
        /// </summary>
        public bool DockedLeft
        {
            get
            {
                return dockedleft;
            }
        }

        /// <summary>
        /// Docking is decided from every ancestor, so this also listens for the parent being
        /// re-parented; the handler follows the current parent.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Unsubscribing the previous parent keeps a single handler attached, so an old
            // parent's re-parenting no longer triggers checks.
            if (subscribedparent != null)
            {
                subscribedparent.ParentChanged -= new EventHandler(Parent_ParentChanged);
            }

            subscribedparent = Parent;
            if (Parent != null)
            {
                Parent.ParentChanged += new EventHandler(Parent_ParentChanged);
            }

            CheckDocking();
        }

        private void Parent_ParentChanged(object sender, EventArgs e)
        {
            CheckDocking();
        }

        /// <summary>
        /// dockedleft is recomputed here from the current chain of ancestors.
        /// </summary>
        private void CheckDocking()
        {
            dockedleft = false;
            Control parent = Parent;
            // The walk goes up to the top-level control, and the first ancestor docked left sets
            // the flag. Only the direct parent's ParentChanged is watched, so a Dock change, or
            // re-parenting further up, is seen only when this strip or its parent is re-parented.
            while (parent != null)
            {
                if (parent.Dock == DockStyle.Left)
                {
                    dockedleft = true;
                    return;
                }

                parent = parent.Parent;
            }
        }

        private bool dockedleft = false;
        private Control subscribedparent;
        private Color colorbackgradienttop = Color.FromArgb(0xcd, 0xd0, 0xd7);
        private Color colorbackgradientbottom = Color.FromArgb(0xc0, 0xc4, 0xcf);
        private Color colorlightlines = Color.FromArgb(0xa6, 0xac, 0xb6);
        private Color colordarklines = Color.FromArgb(0x6f, 0x70, 0x74);
        private Color colorselectedtab = SystemColors.Control;

        protected override void OnPaint(PaintEventArgs e)
        {
            // Skipping zero sizes avoids building a LinearGradientBrush over an empty rectangle,
            // which GDI+ rejects.
            if (Width < 1 || Height < 1)
            {
                return;
            }

            // Without a host only the gradient is drawn. Tabs and the arrow need Host.
            if ((Host == null) || Host.Displayed)
            {
                PaintBG(e.Graphics);
            }
            else
            {
                PaintClosedBG(e.Graphics);
            }

            if ((Host != null) && Host.Displayed)
            {
                PaintTabs(e.Graphics);
                PaintArrow(e.Graphics);
            }
        }

        /// <summary>
        /// Base background painting runs only when the host is collapsed. Otherwise the gradient
        /// covers the whole client area, and painting under it would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if ((host != null) && !host.Displayed)
            {
                base.OnPaintBackground(e);
            }
        }

        private void PaintClosedBG(Graphics g)
        {
            g.FillRectangle(SystemBrushes.Control, ClientRectangle);

            PaintArrow(g);
        }

        private void PaintBG(Graphics g)
        {
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            using (LinearGradientBrush lgb = new LinearGradientBrush(rect, ColorBackGradientTop, ColorBackGradientBottom, LinearGradientMode.Vertical))
            {
                g.FillRectangle(lgb, rect);
            }

            using (Pen lightPen = new Pen(ColorLightLines))
            {
                // The border ends at Width - 1 and Height - 1 because DrawRectangle also covers
                // the right and bottom pixel. The dark line then overdraws the bottom edge.
                g.DrawRectangle(lightPen, 0, 0, Width - 1, Height - 1);
            }

            using (Pen darkPen = new Pen(ColorDarkLines))
            {
                g.DrawLine(darkPen, 0, Height - 1, Width - 1, Height - 1);
            }
        }

        private void PaintArrow(Graphics g)
        {
            if (ShowCloseArrow)
            {
                int size = 8;
                // When displayed, the 8-pixel arrow ends 2 pixels from the right edge. With Width
                // 100 it spans x 90 to 98 when displayed and 85 to 93 when collapsed.
                int left = Host.Displayed ? Width - 10 : Width - 15;
                // This centres the arrow vertically. With Height 21 the top is (21 - 8) / 2 = 6.
                Rectangle rect = new Rectangle(left, (Height - size) / 2, size, size);
                using (GraphicsPath arrow = new GraphicsPath())
                {
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(0x3b, 0x3b, 0x3b)))
                    {
                        Point mid = new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
                        if (Host.Displayed)
                        {
                            // The vertical edge is on the left and the tip is at the middle, so
                            // the arrow points right. The collapsed branch mirrors it so that it
                            // points left.
                            arrow.AddLine(rect.Left, rect.Top, mid.X, mid.Y);
                            arrow.AddLine(mid.X, mid.Y, rect.Left, rect.Bottom);
                        }
                        else
                        {
                            arrow.AddLine(rect.Right, rect.Top, mid.X, mid.Y);
                            arrow.AddLine(mid.X, mid.Y, rect.Right, rect.Bottom);
                        }

                        arrow.CloseAllFigures();

                        if (dockedleft)
                        {
                            // When an ancestor docks left, the triangle is turned about the
                            // rectangle's centre, by 90 degrees when displayed and 180 when
                            // collapsed, with small pixel offsets.
                            using (Matrix m = new Matrix())
                            {
                                if (Host.Displayed)
                                {
                                    m.Translate(-6, 2);
                                    m.RotateAt(90, rect.CenterPt());
                                }
                                else
                                {
                                    m.RotateAt(180, rect.CenterPt());
                                    m.Translate(-2, 0);
                                }

                                arrow.Transform(m);
                            }
                        }

                        g.FillPath(sb, arrow);
                    }
                }
            }
        }

        /// <summary>
        /// This flag controls both drawing the arrow and the 20-pixel click zone in OnMouseDown.
        /// Changing it does not repaint.
        /// </summary>
        public bool ShowCloseArrow { get; set; }
    }
}
