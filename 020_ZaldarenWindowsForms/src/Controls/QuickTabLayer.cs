/*
 * Draws and drives one tile of a quick-tab overview for a single tab page. The tile's position
 * comes from its Index and the owning QuickTabImage's column layout. It paints a background for
 * its hover and selected state, then the page thumbnail, a three-state close glyph and the title.
 * The mouse handlers share closestate and onclosebutton. Pressing and releasing on the close glyph
 * removes the tile and closes the page; a plain click selects the page. Paint sets IsNameCropped,
 * and Tooltip reads it.
 */
namespace Zaldaren.Windows.Forms.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Zaldaren;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Resources;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Windows.Forms.Metro;

    /// <summary>
    /// Represents a layer within an image that contains a tile composed of a preview of the page, and controls to the close the tile.
    /// </summary>
    public sealed class QuickTabLayer : Layer
    {
        #region Fields (4)

        /// <summary>
        /// The page this tile shows. Its text, thumbnail and CanClose are read from it, and on
        /// close it is removed from its TabControl and disposed.
        /// </summary>
        private readonly TabPage tabpage;
        /// <summary>
        /// The close button state as last set, stored unmasked; the CloseState getter reports
        /// Normal while the tile is not hovered.
        /// </summary>
        internal CloseState closestate = CloseState.Normal;
        /// <summary>
        /// Height of the title strip above the thumbnail; Location repeats the same value as the
        /// literal 23 when it rebuilds the frame.
        /// </summary>
        private const int titleheight = 23;
        /// <summary>
        /// Set when a press lands on the close button. While it is set, a release does not select
        /// the page and CloseState reports Hover in place of Normal; the last branch of OnMouseUp
        /// clears it.
        /// </summary>
        private bool onclosebutton;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="Zaldaren.Windows.Forms.Controls.QuickTabLayer" /> class.
        /// </summary>
        /// <param name="tabPage">The tab page.</param>
        public QuickTabLayer(TabPage tabPage)
        {
            this.tabpage = tabPage;
            this.Cursor = Cursors.Hand;
        }

        #endregion Constructors

        #region Properties (5)

        protected override Handles DefaultSizeHandles => Handles.BottomRight;

        /// <summary>
        /// The stage is expected to be a QuickTabImage; layout and close-button repaints go through
        /// it.
        /// </summary>
        private QuickTabImage QuickTabImage => this.StageContext as QuickTabImage;

        public override bool CanMove => false;

        public bool CanClose => this.tabpage.CanClose;

        /// <summary>
        /// Gets or sets a value indicating whether [tab page name is cropped].
        /// </summary>
        /// <value><c>true</c> if [tab page name is cropped]; otherwise, <c>false</c>.</value>
        public bool IsNameCropped { get; set; }

        public override string Tooltip
        {
            // Shows the full page text only when the last paint found the title truncated.
            get => this.IsNameCropped ? this.tabpage.Text : string.Empty;
            set => base.Tooltip = value;
        }

        [Browsable(false)]
        internal CloseState CloseState
        {
            get
            {
                if (IsHover == false)
                {
                    return CloseState.Normal;
                }

                // closebutton hotstate
                if (this.onclosebutton && this.closestate == CloseState.Normal)
                {
                    return CloseState.Hover;
                }

                return this.closestate;
            }
            set
            {
                // Repaints only on change. The close rectangle is shifted by the scroll position
                // before invalidating, and Update paints it at once so hover feedback is
                // immediate.
                if (this.closestate != value)
                {
                    this.closestate = value;

                    if (this.CanClose)
                    {
                        Rectangle r = this.CloseRectangle;
                        r.Offset(this.StageContext.ScrollPosition.X, this.StageContext.ScrollPosition.Y);
                        this.QuickTabImage.Invalidate(r);
                        this.QuickTabImage.Update();
                    }
                }
            }
        }

        internal Rectangle CloseRectangle
        {
            get
            {
                // The 17x16 button sits at the thumbnail's right edge, 20 px above its top; for
                // example, a thumb with Right 200 and Top 43 gives (183, 23, 17, 16).
                Rectangle z = Rectangle.Round(this.ThumbRectangle);
                return new Rectangle(z.Right - 17, z.Top - 20, 17, 16);
            }
        }

        public Rectangle ThumbRectangle => CalcThumbRectangle(Location);

        private static Rectangle CalcThumbRectangle(RectangleF r)
        {
            var rect = Rectangle.Round(r);
            // Insets the frame by 16 left, 23 top and 17 right and bottom; for example, a frame of
            // (0, 10, 280, 230) gives LTRB (16, 33, 263, 223), which is 247x190.
            return Rectangle.FromLTRB(rect.Left + 16, rect.Top + titleheight, rect.Right - 17, rect.Bottom - 17);
        }

        public Rectangle ImageRectangle => CalcImageRectangle(Location);

        private static Rectangle CalcImageRectangle(RectangleF r)
        {
            // Fits a 240x180 (4:3) box into the thumb by the smaller scale ratio, truncates it and
            // centres it. For a 247x190 thumb the ratio is min(1.029, 1.056), giving 247x185,
            // offset down by 2.
            Rectangle t = CalcThumbRectangle(r);

            Rectangle i = t;

            float w = 240f;
            float h = 180f;

            var sz = new SizeF(w, h);

            float ratio = Math.Min(i.Width / sz.Width, i.Height / sz.Height);
            sz.Width *= ratio;
            sz.Height *= ratio;

            i.Width = (int)sz.Width;
            i.Height = (int)sz.Height;

            i.Offset((t.Width - i.Width) / 2, (t.Height - i.Height) / 2);

            return i;
        }

        public override RectangleF Location
        {
            // Tiles flow row-major: column = Index mod ColumnCount and row = floor(Index /
            // ColumnCount). With 3 columns, a column width of 300 and Index 4, row 1 and column 1
            // give x = 300 and y = 10 + ItemSize.Height.
            get
            {
                float columncount = this.QuickTabImage.ColumnCount;
                float columnwidth = this.QuickTabImage.ColumnWidth;
                float x = columnwidth * this.Index;
                float y = 10;
                Size size = this.QuickTabImage.ItemSize;

                // Tiles in the first row already have the right x and y.
                if (columncount <= this.Index)
                {
                    var row = (int)Math.Floor(this.Index / columncount);
                    y += size.Height * row;

                    float column = this.Index - row * columncount;
                    x = columnwidth * column;
                }

                var dst = new RectangleF(x, y, size.Width, size.Height);

                // Rebuilds the frame tightly around the 4:3 image with the same margins, so a cell
                // of another shape leaves no padding inside the tile. The offset then centres that
                // frame in the cell.
                var imgsrc = (RectangleF)CalcImageRectangle(dst);
                dst = RectangleF.FromLTRB(
                    imgsrc.Left - 16,
                    imgsrc.Top - 23,
                    imgsrc.Right + 17,
                    imgsrc.Bottom + 17);
                dst.Offset(x + (size.Width - dst.Width) / 2f - dst.Left, y + (size.Height - dst.Height) / 2f - dst.Top);

                return dst;
            }

            set => base.Location = value;
        }

        #endregion Properties

        #region Methods (8)

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.CanClose)
            {
                // Hit-tests in layer coordinates. The position is Down only while the left button
                // is held over the glyph, and assigning the property repaints only if the state
                // changes.
                Rectangle rect = this.CloseRectangle;
                var newstate = CloseState.Normal;

                if (rect.Contains(e.X, e.Y))
                {
                    newstate = CloseState.Hover;
                    if (Control.MouseButtons == MouseButtons.Left)
                    {
                        newstate = CloseState.Down;
                    }
                }

                this.CloseState = newstate;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (this.CanClose)
            {
                // Reuses the move logic to get the state, then remembers whether the press began
                // on the close button.
                this.OnMouseMove(e);
                this.onclosebutton = this.CloseState == CloseState.Down;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.Layers.FocusedLayer == this)
            {
                this.Layers.FocusedLayer = null;
            }

            // The page and image are captured first and used after the layer is removed and
            // disposed.
            if (this.CloseState == CloseState.Down && this.CanClose)
            {
                // cache settings
                TabPage page = this.tabpage;

                QuickTabImage img = this.QuickTabImage;

                this.Layers.Remove(this);
                this.Dispose();

                img.CalcAutoScroll(false);

                // select another tab page
                if (page.TabControl.SelectedPage == page)
                {
                    user32.LockWindowUpdate(new HandleRef(this, this.tabpage.TabControl.Handle));
                    try
                    {
                        int i = page.TabControl.SelectedIndex;
                        if (i == page.TabControl.TabPages.Count - 1)
                        {
                            page.TabControl.SelectedIndex = i - 1;
                        }
                        else
                        {
                            page.TabControl.SelectedIndex = i + 1;
                        }

                        // The panel is shown again without reloading layers, since this tile was
                        // already removed.
                        img.TabPanel.ShowPage(false);
                    }
                    finally
                    {
                        user32.LockWindowUpdate(user32.NullHandleRef);
                    }
                }


                // The page is removed and disposed only after the selection has moved off it.
                TabControl parent = page.TabControl;
                parent.TabPages.Remove(page);
                parent.OnTabRemoved(page);

                page.Dispose();
            }
            else if (this.onclosebutton == false && this.Layers.FindLayer(LayerMouseEvent.MouseUp, e) == this)
            {
                // select the tab page
                this.QuickTabImage.TabPanel.Hide();

                this.QuickTabImage.TabControl.SelectedPage = this.tabpage;
            }
            else
            {
                // close button hot status
                this.onclosebutton = false;
                Rectangle r = this.CloseRectangle;
                r.Offset(this.StageContext.ScrollPosition.X, this.StageContext.ScrollPosition.Y);
                this.QuickTabImage.Invalidate(r);
                this.QuickTabImage.Update();
            }
        }

        protected override void OnPaint(PaintLayerEventArgs e)
        {
            // The close glyph is drawn before the title so that the title width can first be
            // reduced by the glyph's width.
            Graphics g = e.Graphics;

            var r = Rectangle.Round(e.Bounds);

            // client area
            if (this.IsHover)
            {
                var mouseup = Color.FromArgb(236, 244, 249);
                if (this.IsMouseDown)
                {
                    mouseup = Color.FromArgb(179, 220, 241);
                }
                else if (this.Selected)
                {
                    mouseup = Color.FromArgb(213, 235, 246);
                }

                using (var sbackground = new SolidBrush(mouseup))
                {
                    g.FillRectangle(sbackground, r);
                }

                using (var ppart = new Pen(Color.FromArgb(174, 188, 191)))
                {
                    g.DrawRectangle(ppart, r.Left, r.Top, r.Width - 1, r.Height - 1);
                }
            }
            else if (this.Selected)
            {
                using (var sbackground = new SolidBrush(Color.FromArgb(179, 220, 241)))
                {
                    g.FillRectangle(sbackground, r);
                }

                using (var ppart = new Pen(Color.FromArgb(174, 188, 191)))
                {
                    g.DrawRectangle(ppart, r.Left, r.Top, r.Width - 1, r.Height - 1);
                }
            }
            else
            {
                using (var sbackground = new SolidBrush(Color.FromArgb(241, 242, 245)))
                {
                    g.FillRectangle(sbackground, r);
                }
            }

            // thumb rectangle
            Rectangle thumbrectangle = this.ImageRectangle;
            // The title strip spans the image's horizontal extent at the top of the tile.
            Rectangle titlerect = new Rectangle(thumbrectangle.Left, r.Top, thumbrectangle.Width, titleheight);

            // page image
            Image image = this.tabpage.Thumbnail;
            if (image != null)
            {
                // render the image
                Rectangle before = thumbrectangle;

                // DrawQuickTab may change thumbrectangle through ref. The shadow uses the original
                // rectangle, and the image is drawn into the adjusted one.
                this.tabpage.DrawQuickTab(g, image, ref thumbrectangle);
                ImagingHelper.DrawDropShadow(g, before);
                g.DrawImage(image, thumbrectangle, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            }

            // close button
            if (this.CanClose)
            {
                Rectangle closerect = this.CloseRectangle;

                titlerect.Width = titlerect.Width - closerect.Width;

                // The stock strip holds three equal frames side by side: normal, hover and down.
                // For a 51-px-wide strip, w is 17 and Down reads from x = 34.
                var img = (Bitmap)StockResources.GetSharedImage(StockImages.TabClose);
                int w = img.Width / 3;
                int sx = 0;
                if (this.CloseState == CloseState.Hover)
                {
                    sx = w;
                }
                else if (this.CloseState == CloseState.Down)
                {
                    sx = w * 2;
                }

                g.DrawImage(
                    img,
                    closerect,
                    new Rectangle(sx, 0, w, img.Height),
                    GraphicsUnit.Pixel);
            }

            // title
            string text = this.tabpage.Text;
            // IsNameCropped is updated only for non-empty text, by measuring with TextRenderer
            // against the reduced title width.
            if (text.Length > 0)
            {
                using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Regular, GraphicsUnit.Pixel, 1))
                {
                    using (var format = new StringFormat(StringFormatFlags.NoWrap))
                    {
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.EllipsisCharacter;

                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                        g.DrawString(text, font, Brushes.Black, titlerect, format);
                    }

                    this.IsNameCropped = TextRenderer.MeasureText(text, font).Width > titlerect.Width;
                }
            }
        }
        #endregion Methods
    }
}
