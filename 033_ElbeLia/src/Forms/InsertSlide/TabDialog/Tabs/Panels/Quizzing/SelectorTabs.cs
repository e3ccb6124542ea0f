/*
 * Tab strip whose tabs are drawn by MetroRenderer at widths the renderer decides, with hit tests
 * using the rectangles recorded during the latest paint. Hover and mouse-up selection work much as
 * in Selector. Here, though, an unknown selection falls back to the first tab, and the current
 * selection is written to Workspace.InsertSlideQuizzingDefaultTab when the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    internal sealed class SelectorTabs : PanelEx
    {
        private List<string> tabs;
        private string selectedTab;
        private string hoveredTab;
        /// <summary>
        /// Rectangles from the last OnPaint, one per tab in order. The list is empty before the
        /// first paint, so no click or hover hits a tab until then.
        /// </summary>
        private List<Rectangle> tabrects = new List<Rectangle>();

        public SelectorTabs()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(1, Color.Black);
            AllowHitTest = true;
        }

        public void Initialize(List<string> tabs)
        {
            this.tabs = tabs;
            // Trace: a saved name not in the list selects the first tab and raises TabChanged. A
            // saved null equals the still-null field, so nothing changes and SelectedTab still
            // reports the first tab.
            this.SelectedTab = Workspace.InsertSlideQuizzingDefaultTab;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Stores the field, which is null when neither Initialize nor a click ever set it.
                Workspace.InsertSlideQuizzingDefaultTab = this.selectedTab;
            }

        }

        [System.ComponentModel.Browsable(false)]
        public List<string> Tabs
        {
            get { return this.tabs; }
        }

        [System.ComponentModel.Browsable(false)]
        public string SelectedTab
        {
            get
            {
                if (this.tabs == null)
                {
                    return String.Empty;
                }

                if (String.IsNullOrEmpty(this.selectedTab))
                {
                    return this.tabs[0];
                }

                return this.selectedTab;
            }
            set
            {
                if (this.tabs == null)
                {
                    return;
                }

                if (this.selectedTab != value)
                {
                    var tab = this.tabs.Find(item => item.CompareTo(value) == 0);
                    {
                        this.selectedTab = tab ?? this.tabs[0]; // Select first item byd default
                        Invalidate();
                        NotifyTabChanged();
                    }
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string HoveredTab
        {
            get
            {
                if (this.tabs == null)
                {
                    return String.Empty;
                }
                return this.hoveredTab;
            }
            set
            {
                if (this.tabs == null)
                {
                    return;
                }

                if (this.hoveredTab != value)
                {
                    // Unlike Selector, null and unknown names are ignored here, so the mouse
                    // handlers clear hover by writing string.Empty to the field directly.
                    var tab = this.tabs.Find(item => item.CompareTo(value) == 0);
                    if (tab != null)
                    {
                        this.hoveredTab = tab;
                        Invalidate();
                    }
                }
            }
        }

        public bool IsHovered(Point p, Rectangle r)
        {
            return r.Contains(p);
        }

        private string HitTest(Point p)
        {
            for (int i = 0; i < this.tabs.Count; i++)
            {
                if (IsHovered(p, GetTabLocation(i)))
                {
                    return tabs[i];
                }
            }
            return null;
        }

        public event EventHandler TabChanged;

        private void NotifyTabChanged()
        {
            OnTabChanged(EventArgs.Empty);
        }

        private void OnTabChanged(EventArgs args)
        {
            {
                TabChanged?.Invoke(this, args);
            }
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var t = HitTest(e.Location);
            this.HoveredTab = t;

            // The setter left hover alone because t is null; this clears it once the pointer is
            // between or past the tabs.
            if (t == null && hoveredTab != string.Empty)
            {
                hoveredTab = string.Empty;
                Invalidate();
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            var t = HitTest(e.Location);
            // Skipping null matters: for a click outside all tabs, the setter would otherwise
            // replace the selection with the first tab.
            if (t != null)
                this.SelectedTab = t;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoveredTab = string.Empty;
            Invalidate();
        }

        private Rectangle GetTabLocation(int index)
        {
            if (tabrects.Count > index)
            {
                return tabrects[index];
            }

            // An empty rectangle has zero size and contains no point, so an index past the
            // recorded rectangles never hits.
            return Rectangle.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.tabs == null)
            {
                return;
            }

            var g = e.Graphics;

            using (Pen pen = new Pen(MetroTheme.ColorTable.SplitterColor))
            {
                g.DrawLine(pen, 0, this.ClientRectangle.Bottom - 1, Width, this.ClientRectangle.Bottom - 1);
            }

            var newRects = new List<Rectangle>();
            int x = 0;
            foreach (var tab in this.Tabs)
            {
                var rect = new Rectangle(x, this.ClientRectangle.Top, 9, this.ClientRectangle.Bottom);
                // rect is passed by ref. The width the renderer leaves in it, not the 9 passed in,
                // is recorded and advances x.
                MetroRenderer.DrawMetroTextTab(g, tab, ref rect, 9, true, tab == SelectedTab, MetroTheme.ColorTable.QuizTabTextColor, true);
                newRects.Add(rect);
                x += rect.Width;
            }

            // Swapped in only after all tabs are measured, so hit tests between paints see the
            // full layout of the last paint.
            this.tabrects = newRects;
        }
    }
}
