/*
 * A flat button that stands for one tab in the dialog's side strip. A click makes it the dialog's
 * SelectedTab. When the dialog allows double clicks, a double click also selects it and presses
 * the dialog's accept button. The button paints itself: a bottom border, a right border only when
 * it is not selected so the selected box joins the content area, the tab's icon, and the tab's
 * name, in semibold when selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog
{
    [ToolboxItem(false)]
    sealed class TabBox : System.Windows.Forms.Button
    {
        #region IInsertSlideTab InsertSlideTab

        private readonly IInsertSlideTab insertSlideTab;
        /// <summary>
        /// Gets which tab we represent
        /// </summary>
        public IInsertSlideTab InsertSlideTab
        {
            get
            {
                return insertSlideTab;
            }
        }
        #endregion

        #region InsertSlidesTabDialog tabdialog

        private readonly InsertSlidesTabDialog tabdialog;
        #endregion

        #region public TabBox( IInsertSlideTab insertSlideTab )
        /// <summary>
        /// Takes its height from the dialog's TabHeight at the time it is created, and docks to the
        /// top so the boxes stack.
        /// </summary>
        public TabBox(IInsertSlideTab insertSlideTab, InsertSlidesTabDialog tabDialog)
        {
            this.insertSlideTab = insertSlideTab;
            this.Dock = DockStyle.Top;
            this.Cursor = Cursors.Hand;
            tabdialog = tabDialog;

            Height = tabdialog.TabHeight;
            FlatStyle = FlatStyle.Popup;

            // Set the name
            this.Text = insertSlideTab.Name;
        }


        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            tabdialog.SelectedTab = this;
        }


        /// <summary>
        /// Clicks above 1 means a double click. The tab is selected first so that the accept button
        /// acts on it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Clicks > 1 && this.tabdialog.AllowDoubleClicks)
            {
                this.tabdialog.SelectedTab = this;
                this.tabdialog.AcceptButton.PerformClick();
            }
        }


        #endregion

        #region private bool Selected

        /// <summary>
        /// Selection lives only in the dialog, so the box has no state of its own to keep in sync.
        /// </summary>
        private bool Selected
        {
            get
            {
                return this.tabdialog.SelectedTab == this;
            }
        }
        #endregion

        #region protected override void OnPaint( PaintEventArgs e )
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(MetroTheme.ColorTable.WindowColor);
            using (Pen borderPen = new Pen(MetroTheme.ColorTable.WindowBorderColor))
            {
                Rectangle bounds = ClientRectangle;

                // Shrinks the rectangle by one so the border lines fall on the last pixel row and
                // column rather than outside the client area.
                bounds.Width--;
                bounds.Height--;

                // Draw Border Line
                g.DrawLine(borderPen, bounds.BottomLeft(), bounds.BottomRight());

                if (!Selected)
                    g.DrawLine(borderPen, bounds.BottomRight(), bounds.TopRight());
            }

            // Repeats the Selected check with a null guard on the dialog.
            bool selected = tabdialog != null && tabdialog.SelectedTab == this;

            // Draw Image

            int location = 17;
            // Only a Bitmap icon is drawn, at x 20 and centered vertically. It pushes the text
            // start from 17 to 41.
            Bitmap bmp = InsertSlideTab.Icon as Bitmap;

            if (bmp != null)
            {
                g.DrawImage(bmp, 20, (this.Height - bmp.Height) / 2, bmp.Width, bmp.Height);
                location += 24;
            }

            // Get Text
            String text = InsertSlideTab.Name;

            var fontname = selected ? MetroTheme.SemiBoldFontname : MetroTheme.Fontname;
            // The text box starts after the icon, and its width is the client width minus 40. For
            // example, a 150-pixel box gives a 110-pixel text area.
            Rectangle textRectangle = new Rectangle(location, 0, this.ClientSize.Width - 40, this.ClientSize.Height);

            using (var metroFont = new DeviceIndependentFont(fontname, 14f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (var format = new StringFormat())
            {
                // Format
                format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;

                using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
                {
                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(text, metroFont, brush, textRectangle, format);
                }

                // Draws the focus rectangle inset from the edges, and only when the box has focus
                // and focus cues are on.
                if (Focused && ShowFocusCues)
                    ControlPaint.DrawFocusRectangle(g, new Rectangle(2, 3, Width - 6, Height - 7));
            }

        }



        #endregion
    }
}
