/*
 * Builds and paints the strip's row of tabs from the host's tab list. LoadTabs wraps each host tab
 * in a TabStripTab bound to this strip, and the Tabs property rebuilds that list whenever its
 * count differs from the host's, except in design mode. PaintTabs draws one of two layouts. For a
 * single tab it draws a flat caption bar holding the tab's text. For more tabs it paints each one
 * left to right, passing the running x offset in and adding the width the tab reports back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms
{
    partial class TabStrip
    {
        private void LoadTabs()
        {
            // Clearing first makes a reload replace the wrappers instead of appending to them. The
            // new wrappers have no recorded bounds until the next paint.
            tabs.Clear();
            foreach (ITabStripTab panel in Host.Tabs)
            {
                TabStripTab tst = new TabStripTab(panel, this);
                tabs.Add(tst);
            }
        }

        private void PaintTabs(Graphics g)
        {
            int left = 0;

            // A single tab gets no tab shape, only a bar across the strip.
            if (Tabs.Count == 1)
            {
                TabStripTab tabStripTab = Tabs[0];

                // The bar is inset 2 pixels on each side and is 17 pixels high. A 200-pixel-wide
                // strip gives (2, 2, 196, 17).
                Rectangle size = new Rectangle(2, 2, ClientSize.Width - 4, 17);

                g.Clear(Color.FromArgb(233, 237, 241));

                using (SolidBrush sb = new SolidBrush(Color.FromArgb(206, 212, 219)))
                {
                    g.FillRectangle(sb, size);
                }

                using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
                {
                    sf.LineAlignment = StringAlignment.Center;

                    // These steps shrink the text box inside the bar. For example, (2, 2, 196, 17)
                    // becomes (2, 2, 195, 16) and then (4, 4, 191, 12) after the two inflates.
                    size.Width--;
                    size.Height--;
                    size.Inflate(-1, -1);
                    size.Inflate(-1, -1);

                    string text = tabStripTab.Panel.TabText;

                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(0x3b, 0x3b, 0x3b)))
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        g.DrawString(text, this.Font, sb, size, sf);
                    }
                }
            }
            else if (Tabs.Count >= 1)
            {
                foreach (TabStripTab tabStripTab in Tabs)
                {
                    int width;
                    // A hidden tab reports width 0, so it takes no space and the next tab starts
                    // at the same x.
                    tabStripTab.Paint(g, left, out width);
                    left += width;
                }
            }
        }

        private List<TabStripTab> Tabs
        {
            get
            {
                // The comparison is by count only. The wrappers are rebuilt when the host gains or
                // loses tabs, but not when one tab is swapped for another.
                if (!IDE.DesignMode && tabs.Count != Host.Tabs.Count)
                {
                    LoadTabs();
                }

                return tabs;
            }
        }

        /// <summary>
        /// Owned by the strip, and filled lazily through the Tabs property.
        /// </summary>
        private readonly List<TabStripTab> tabs;
    }
}
