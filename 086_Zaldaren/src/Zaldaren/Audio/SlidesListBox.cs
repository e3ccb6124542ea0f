/*
 * Owner-draws a list of AudioListItem rows, each 51 pixels high, with an index column, a
 * thumbnail, the title and the display file name. OnPaint paints the application background and
 * then calls OnDrawItem for every item itself, choosing the selected state from SelectionMode.
 * DoDrawItem paints each item into a buffer, and the Draw* helpers lay it out in a fixed order.
 * Mouse moves and vertical scroll messages invalidate the control, so the hover highlight and the
 * rows stay current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Audio;
using Zaldaren.Audio.Design;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio
{
    [ToolboxItem(false)]
    public sealed class SlidesListBox : ListBox
    {

        /// <summary>
        /// Row height in pixels; also the height of the index column strip in DrawItemBackGround.
        /// </summary>
        private const int SlideItemHeight = 51;
        private const int ImageDeflation = 9;
        /// <summary>
        /// Owned by the control and disposed in Dispose; used only for the row index number.
        /// </summary>
        Font headerFont;

        public SlidesListBox()
        {
            // All painting happens in OnPaint with double buffering, and OnPaintBackground is
            // empty, so nothing else clears the surface.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // MultiExtended lets users select ranges with Shift and Ctrl; OnPaint checks
            // SelectedIndices for this mode.
            SelectionMode = SelectionMode.MultiExtended;
            Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, 13, FontStyle.Regular);
            headerFont = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 14, FontStyle.Regular);
            // OwnerDrawFixed together with ItemHeight gives every row the same 51-pixel rectangle
            // from GetItemRectangle.
            DrawMode = DrawMode.OwnerDrawFixed;
            IntegralHeight = false;
            BorderStyle = BorderStyle.None;
            ItemHeight = SlideItemHeight;
            Dock = DockStyle.Fill;
        }

        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so the scroll position is updated before the repaint is
            // requested.
            base.WndProc(ref m);
            if (m.Msg == 0x115) //WM_VSCROLL
            {
                // The low word of WParam carries the scroll request code.
                var cmd = m.WParam.ToInt64() & 0xffff;
                //End Scroll or Scrolling
                if (cmd == 5 || cmd == 8)
                    Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Also releases the scroll bar wrapper and the header font; both are set to null, so a
            // second call skips them.
            base.Dispose(disposing);
            if (disposing)
            {
                if (scrollBars != null)
                {
                    scrollBars.Dispose();
                    scrollBars = null;
                }
                if (headerFont != null)
                {
                    headerFont.Dispose();
                    headerFont = null;
                }
            }
        }

        /// <summary>
        /// Wraps the current window handle and is rebuilt in OnHandleCreated whenever a handle is
        /// created.
        /// </summary>
        MetroScrollBarWrapper scrollBars;

        IMetroColorTable ColorTable
        {
            get { return MetroTheme.ColorTable; }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The wrapper made for an earlier handle is disposed before one is made for the new
            // handle.
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(Handle);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Repaints on every move because IsHot reads the live cursor position to highlight the
            // row under the mouse.
            Invalidate();
        }

        /// <summary>
        /// Left empty because OnPaint paints the background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Painter.PaintAppBackground(e.Graphics, FindForm(), this, new Rectangle());

            if (Items.Count > 0)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Rectangle itemRectangle = GetItemRectangle(i);

                    // Each SelectionMode value has its own selection test; with SelectionMode.None
                    // no row is drawn as selected.
                    if (SelectionMode == SelectionMode.One && SelectedIndex == i ||
                        (SelectionMode == SelectionMode.MultiSimple && SelectedIndices.Contains(i)) ||
                        (SelectionMode == SelectionMode.MultiExtended && SelectedIndices.Contains(i)))
                    {
                        OnDrawItem(new DrawItemEventArgs(e.Graphics, Font, itemRectangle, i, DrawItemState.Selected, ForeColor, BackColor));
                    }
                    else
                    {
                        OnDrawItem(new DrawItemEventArgs(e.Graphics, Font, itemRectangle, i, DrawItemState.Default, ForeColor, BackColor));
                    }
                }
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Empty bounds are skipped, so no buffered paint is attempted for a zero-sized area.
            if (e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;
            DoDrawItem(Items[e.Index], e.Graphics, e.Bounds, e);
        }

        void DoDrawItem(object item, Graphics graphics, Rectangle bounds, DrawItemEventArgs e)
        {
            // Each row is drawn into a buffer that is cleared to the window colour before the
            // layers are drawn.
            Painter.BufferedPaintWithDefaultContext(graphics, bounds, (paintGraphics, paintBounds) =>
            {
                paintGraphics.Clear(ColorTable.WindowColor);
                DoDrawItemCore(item, paintGraphics, paintBounds, e);
            });
        }

        void DoDrawItemCore(object item, Graphics graphics, Rectangle bounds, DrawItemEventArgs e)
        {
            // Order matters: the background comes first, then the column lines and text, and the
            // thumbnail last so it sits on top.
            DrawItemBackGround(graphics, bounds, e);
            DrawOutline(graphics, bounds);
            DrawRowContent(graphics, bounds, item, e);
            DrawSlideImage(graphics, bounds, item);
        }

        void DrawItemBackGround(Graphics graphics, Rectangle bounds, DrawItemEventArgs e)
        {
            var isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            var isHot = IsHot(e.Index);
            // Selection takes priority over hover, so a selected row under the mouse still uses
            // TriggerSelectedColor.
            var backgroundColor = isSelected ? ColorTable.TriggerSelectedColor : isHot ? ColorTable.TriggerHoverColor : ColorTable.WindowColor;
            // The highlight starts one pixel right of the 30-pixel index column and is inset 2
            // pixels at the top and 3 at the bottom, which leaves the bottom border line visible.
            var backgroundRectangle = new Rectangle(bounds.Left + 30 + 1, bounds.Top + 2, bounds.Width - 30 - 2, bounds.Height - 5);
            using (var backgroundBrush = new SolidBrush(backgroundColor))
            {
                graphics.FillRectangle(backgroundBrush, backgroundRectangle);
                backgroundBrush.Color = MetroTheme.ColorTable.GridlistHeaderBackColor;
                // The index column is a 30-by-51 strip in the header colour, drawn over the left
                // edge whether or not the row is selected.
                backgroundRectangle = new Rectangle(bounds.Left, bounds.Top, 30, SlideItemHeight);
                graphics.FillRectangle(backgroundBrush, backgroundRectangle);
            }
        }

        private bool IsHot(int idx)
        {
            Rectangle rectangleToCheck = GetItemRectangle(idx);
            // Compares the item rectangle with the live cursor, so the result is only as current
            // as the last repaint.
            return rectangleToCheck.Contains(PointToClient(MousePosition));
        }

        void DrawOutline(Graphics graphics, Rectangle bounds)
        {
            using (var borderPen = new Pen(MetroTheme.ColorTable.GridListBorderMainColor))
            {
                // With bounds.Left at 0 the lines fall at x = 30, after the index column, and at x
                // = 280, between the title and the file name.
                var borderLineX = bounds.Left + 30;
                graphics.DrawLine(borderPen, borderLineX, bounds.Top, borderLineX, bounds.Bottom);
                borderLineX += bounds.Left + 240 + 10;
                graphics.DrawLine(borderPen, borderLineX, bounds.Top, borderLineX, bounds.Bottom);

                //draw bottom border line
                graphics.DrawLine(borderPen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// Ellipsis, mnemonics and keyboard cues are switched off; wrapping is opt-in and is used
        /// for the title and file name columns.
        /// </summary>
        TextFormatFlags CreateTextFormatFlags(ContentAlignment contentAlignment = ContentAlignment.MiddleLeft, bool allowWrapping = false)
        {
            return MetroRenderer.CreateTextFormatFlags(this, contentAlignment, new MetroRendererTextOptions
            {
                ShowEllipsis = false,
                UseMnemonic = false,
                ShowKeyboardCues = false,
                WordWrap = allowWrapping
            });
        }

        void DrawRowContent(Graphics graphics, Rectangle bounds, object item, DrawItemEventArgs e)
        {
            var audioListItem = item as AudioListItem;
            // Items that are not AudioListItem still get a background and lines, but no text or
            // thumbnail.
            if (audioListItem == null) return;

            Rectangle rowRectangle = new Rectangle(bounds.Left, bounds.Top, bounds.Left + 30, bounds.Height);
            // The index number is centred in headerFont within the left column.
            MetroRenderer.DrawText(graphics, string.Format("{0}", audioListItem.Index), headerFont, rowRectangle, ColorTable.WindowTextColor, CreateTextFormatFlags(ContentAlignment.MiddleCenter));

            var textColor = ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? MetroTheme.ColorTable.TableSelectedTextColor : MetroTheme.ColorTable.TableTextColor;

            // With bounds.Left at 0 the title starts at 30 + 10 + 42 = 82 and is 240 - 42 = 198
            // pixels wide, so it ends at 280.
            int start = bounds.Left + 30 + 10 + this.ImageSize;
            rowRectangle = new Rectangle(start, bounds.Top, 240 - this.ImageSize, bounds.Height);
            MetroRenderer.DrawText(graphics, audioListItem.Title, Font, rowRectangle, textColor, CreateTextFormatFlags(ContentAlignment.MiddleLeft, true));

            // The file name fills the rest of the row, starting 10 pixels past the title column;
            // for example, from x = 290 to the right edge.
            rowRectangle = new Rectangle(rowRectangle.Right + 10, bounds.Top, bounds.Width - rowRectangle.Right - 10, bounds.Height);
            MetroRenderer.DrawText(graphics, audioListItem.DisplayFileName, Font, rowRectangle, textColor, CreateTextFormatFlags(ContentAlignment.MiddleLeft, true));
        }

        /// <summary>
        /// Fixed 42-pixel thumbnail box size, shared by the layout in DrawRowContent and
        /// DrawSlideImage.
        /// </summary>
        int ImageSize
        {
            get
            {
                return 42;
            }
        }

        void DrawSlideImage(Graphics graphics, Rectangle bounds, object item)
        {

            var audioListItem = item as AudioListItem;
            if (audioListItem == null) return;

            // The frame box sits 5 pixels into the area right of the index column and 4 pixels
            // down. It is filled in the border colour, then its 40-by-40 interior is filled in the
            // window colour, which leaves a 1-pixel frame.
            bounds = new Rectangle(bounds.Left + 30 + 5, bounds.Top + 4, ImageSize, ImageSize);
            using (var myBrush = new SolidBrush(ColorTable.GridListBorderMainColor))
            {
                graphics.FillRectangle(myBrush, bounds);
                myBrush.Color = ColorTable.WindowColor;
                bounds.Inflate(-1, -1);
                graphics.FillRectangle(myBrush, bounds);
            }

            var image = audioListItem.ThumbNail;
            // Without a thumbnail, the empty frame is left as it is.
            if (image == null) return;

            var posLeft = bounds.X;
            var postTop = bounds.Y;
            var imageHeight = bounds.Height;
            var imageWidth = bounds.Width;


            // Scales the image to fit the 40-by-40 interior and keeps the aspect ratio. A
            // 160-by-90 image becomes 40 by 40 * 90 / 160 = 22, and a 90-by-160 image becomes 22
            // by 40.
            if (image.Width >= image.Height)
                imageHeight = bounds.Width * image.Height / image.Width;
            else
                imageWidth = bounds.Height * image.Width / image.Height;

            // Caps both sides at the interior size.
            imageHeight = Math.Min(imageHeight, bounds.Height);
            imageWidth = Math.Min(imageWidth, bounds.Width);

            // Centres the scaled image; for a height of 22 the top offset is (40 - 22) / 2 = 9
            // pixels.
            if (bounds.Width > imageWidth)
                posLeft += (bounds.Width - imageWidth) / 2;
            else
                posLeft += (imageWidth - bounds.Width) / 2;

            if (bounds.Height > imageHeight)
                postTop += (bounds.Height - imageHeight) / 2;
            else
                postTop += (imageHeight - bounds.Height) / 2;

            // Draws the whole source image into the fitted rectangle.
            graphics.DrawImage(image, new Rectangle(posLeft, postTop, imageWidth, imageHeight), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }


    }
}
