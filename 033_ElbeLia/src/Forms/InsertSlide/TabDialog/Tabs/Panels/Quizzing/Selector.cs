/*
 * Owner-drawn strip of equal-width tabs, named by the strings given to Initialize. Mouse movement
 * tracks a hovered tab, and a mouse-up selects the tab under the pointer and raises TabChanged.
 * Each change invalidates the control so OnPaint redraws fills and borders. Initialize restores
 * the selection from Workspace.InsertSlideQuizzingDefaultTab, and the form's FormClosing writes
 * the current selection back. Until Initialize runs, SelectedTab and HoveredTab return empty
 * strings, their setters do nothing, and painting draws nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    public sealed class Selector : UserControl
    {
        /// <summary>
        /// The caller's list itself, not a copy; null until Initialize.
        /// </summary>
        private List<string> tabs;
        /// <summary>
        /// Null or empty means no explicit choice, which SelectedTab reports as the first tab.
        /// </summary>
        private string selectedTab;
        private string hoveredTab;
        private System.ComponentModel.IContainer components;
        private Color selectedColor = Color.FromArgb(145, 145, 145);
        private Color hoverColor = Color.FromArgb(186, 186, 186);

        public Selector()
        {
            DoubleBuffered = true;
            InitializeComponent();
            this.BackColor = Color.FromArgb(200, 200, 200); ;
            this.ForeColor = Color.FromArgb(116, 116, 116);
        }
        
        public void Initialize(List<string> tabs)
        {
            this.tabs = tabs;

            // Goes through the setter, so a saved name not in the list is ignored and SelectedTab
            // falls back to the first tab. A matching name raises TabChanged, which reaches only
            // handlers attached before this call.
            this.SelectedTab = Workspace.InsertSlideQuizzingDefaultTab;
        }

        public Form Dialog
        {
            get { return this.FindForm(); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribes here rather than in the constructor because FindForm only finds a form
            // once the control is placed on one. The handler removes itself on the first close.
            Dialog.FormClosing += Dialog_FormClosing;
        }

        private void Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Dialog.FormClosing -= Dialog_FormClosing;
            // Saves the raw field, so when no tab was ever chosen the stored value is null rather
            // than the first tab's name.
            Workspace.InsertSlideQuizzingDefaultTab = this.selectedTab;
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
                    // Matching uses string.CompareTo, which never returns 0 against null. A null
                    // value, as from a click outside all tabs, therefore finds nothing and leaves
                    // the selection unchanged.
                    var tab = this.tabs.Find(item => item.CompareTo(value) == 0);
                    if (tab != null)
                    {
                        this.selectedTab = tab;
                        Invalidate();
                        // TabChanged fires only when the stored tab actually changes to a listed
                        // name.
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
            // Hover is set to a listed tab, or cleared by null when the mouse leaves all tabs.
            set
            {
                if (this.tabs == null)
                {
                    return;
                }

                if (this.hoveredTab != value)
                {
                    var tab = this.tabs.Find(item => item.CompareTo(value) == 0);
                    if (tab != null || value == null)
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

        /// <summary>
        /// Returns the first tab whose rectangle contains the point, or null when the point lies
        /// outside every tab.
        /// </summary>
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
            if (TabChanged != null)
            {
                TabChanged(this, args);
            }
        }

        public Color SelectedColor
        {
            get { return this.selectedColor; }
            set
            {
                this.selectedColor = value;
                Invalidate();
            }
        }

        public Color HoverColor
        {
            get { return this.hoverColor; }
            set
            {
                this.hoverColor = value;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            var t = HitTest(e.Location);
            this.HoveredTab = t;

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.HoveredTab = null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            
            var t = HitTest(e.Location);
            this.SelectedTab = t;
        }

        private Rectangle GetTabLocation(int index)
        {
            // Tabs share the width evenly, rounded to whole pixels. Example: 497 pixels and 3 tabs
            // give 166 each, placed at 0, 166 and 332, so the last tab ends at 498, one past the
            // edge. With 4 tabs, each is 124 wide and the last pixel column is left over.
            var tabWidth = (int)Math.Round(((float)this.Width / (float)this.tabs.Count));
            return new System.Drawing.Rectangle(
                tabWidth * index, 
                0, 
                tabWidth,
                this.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.tabs == null)
            {
                return;
            }

            var g = e.Graphics;
            g.Clear(this.BackColor);

            for (int i = 0; i < this.tabs.Count; i++)
            {
                var rect = GetTabLocation(i);

                // The selection fill wins over hover. Because the getter falls back to the first
                // tab, that tab is filled as selected even before any choice is made.
                if (this.SelectedTab == this.Tabs[i])
                {
                    using (Brush b = new SolidBrush(this.SelectedColor))
                    {
                        g.FillRectangle(b, rect);
                    }
                }
                else if (this.HoveredTab == this.Tabs[i])
                {
                    using (Brush b = new SolidBrush(this.HoverColor))
                    {
                        g.FillRectangle(b, rect);
                    }
                }

                // DrawRectangle puts the bottom edge at Y plus Height, so shrinking by one keeps
                // that edge on the control's last row.
                rect.Height -= 1;

                using (Pen p = new Pen(this.ForeColor))
                {
                    g.DrawRectangle(p, rect);

                    // When rounding makes the last tab run past the edge, its right border falls
                    // outside the control, so the extra line keeps a visible edge at the last
                    // column.
                    if (i == this.tabs.Count - 1) // last tab, draw an extra right side border line.
                    {
                        g.DrawLine(p, this.Bounds.Width - 1, 0, this.Bounds.Width - 1, this.Height);
                    }
                }

                // text should be to the right.
                var textRect = rect;
                textRect.Height = 15;
                textRect.X += 5;
                textRect.Width -= 10;
                // Centres a 15-pixel text band vertically. For a 29-pixel control rect.Height is
                // 28 here, so (28 - 15) / 2 = 6.5, which Math.Round takes to 6.
                textRect.Y = (int)Math.Round((rect.Height - textRect.Height) / 2f);

                using (Brush b = new SolidBrush(Color.Black))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(this.tabs[i], this.Font, b, textRect.X, textRect.Y);
                }

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Selector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Selector";
            this.Size = new System.Drawing.Size(497, 29);
            this.ResumeLayout(false);

        }

        #endregion
       
    }
}
