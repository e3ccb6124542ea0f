/*
 * Implements an owner-drawn drop-down list. It keeps items in insertion order, paints each as a
 * row with a check image, hover shading and right-aligned text, and turns mouse input into hover
 * and selection changes. AddItem resizes the control to BestHeight, so the height always tracks
 * the item count. Painting and GetItemIndex share RowHeight and the same row offset, so a row
 * drawn on screen is the row hit-tested there. On mouse release it closes its Popup parent, if it
 * has one, and reports the selection through PerformAction and SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Capture.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing;
using Zaldaren.Diagnostics;
using Microsoft.Win32;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Controls.RecordingCombo
{
    public sealed class PopupOptions<ObjectType> : UserControl where ObjectType :  class, IRecordingComboBoxItem
    {
        /// <summary>
        /// Backing store; an item's position here is the index used by selectedindex, painting and
        /// hit testing.
        /// </summary>
        private List<ObjectType> List { get; } = new List<ObjectType>();

        /// <summary>
        /// -1 means no row. lastselectedindex lets OnMouseDown repaint and log only when a click
        /// picks a different row.
        /// </summary>
        private int selectedindex = -1;
        private int lasthoveredindex = -1;
        private int lastselectedindex = -1;

        private System.ComponentModel.IContainer components;

        public PopupOptions()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // The three images are loaded once and released in Dispose.
            gradient = CaptureResources.GetComboImage("popupgradient.png");
            checkselected = CaptureResources.GetComboImage("selectedcheck.png");
            checkunselected = CaptureResources.GetComboImage("unselectedcheck.png");

        }

        public ObjectType[] Items
        {
            // ToArray returns a copy, so callers cannot change the list through it.
            get { return List.ToArray(); }
        }

        public void AddItem(ObjectType item)
        {
            List.Add(item);
            UpdateHeight();
        }
        
        private const int RowHeight = 22;
        private const int BestHeightKludgeFactor = 19;

        public int BestHeight
        {
            get
            {
                // Three items give 3 * 22 + 19 = 85 pixels.
                return (List.Count * RowHeight) + BestHeightKludgeFactor;
            }
        }


        private void UpdateHeight()
        {
            Height = BestHeight;
        }

        private readonly Drawing.ImageWrapper gradient;
        private readonly Drawing.ImageWrapper checkunselected;
        private readonly Drawing.ImageWrapper checkselected;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                gradient.Dispose();
                checkunselected.Dispose();
                checkselected.Dispose();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            // The whole client area is used, so the frame and rows are always laid out for the full
            // control.
            Rectangle contentRect = ClientRectangle;

            // DrawRectangle strokes one pixel past Width, so the width is reduced to keep the
            // right edge of the frame inside the control.
            contentRect.Width -= 1;
            g.DrawRectangle(Pens.Black, contentRect);

            // Step inside the black frame before drawing the gray top, left and right borders.
            contentRect.Offset(1, 1);
            contentRect.Width -= 2;

            Color borderColor1 = Color.FromArgb(141, 141, 141);
            Color borderColor2 = Color.FromArgb(76, 76, 76);

            // border
            using (Pen borderPen = new Pen(borderColor1))
            {
                g.DrawLine(borderPen, contentRect.TopLeft(), contentRect.TopRight());
            }

            {
                // One-pixel column on the left, shaded from light to dark gray going down.
                Rectangle borderRect = new Rectangle(contentRect.Left, contentRect.Top, 1, contentRect.Height);

                using (Brush borderBrush = new LinearGradientBrush(borderRect, borderColor1, borderColor2, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(borderBrush, borderRect);
                }
            }

            {
                Rectangle borderRect = new Rectangle(contentRect.Right, contentRect.Top, 1, contentRect.Height);

                using (Brush borderBrush = new LinearGradientBrush(borderRect, borderColor1, borderColor2, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(borderBrush, contentRect.Right, contentRect.Top, 1, contentRect.Height);
                }
            }

            // Step inside the borders again for the background fill.
            contentRect.Offset(1, 1);
            contentRect.Width -= 1;

            Color fillColor1 = Color.FromArgb(64, 64, 64);
            Color fillColor2 = Color.FromArgb(116, 116, 116);

            using (Brush fillBrush = new SolidBrush(Color.FromArgb(116, 116, 116)))
            {
                g.FillRectangle(fillBrush, contentRect);
            }

            {
                // gradient
                Rectangle gradRect = new Rectangle(contentRect.Left, contentRect.Height - gradient.Height, contentRect.Width, gradient.Height);
                // The tile is anchored to the top-left of gradRect rather than the brush's default
                // origin, so the image starts exactly at that rectangle.
                using (TextureBrush texture = new TextureBrush(gradient, WrapMode.Tile, new Rectangle(0, 0, gradient.Width, gradient.Height)))
                {
                    texture.TranslateTransform(gradRect.Left, gradRect.Top);
                    g.FillRectangle(texture, gradRect);
                }
            }

            for (int index = 0; index < List.Count; index++)
            {
                ObjectType item = List[index];
                // Rows are drawn 6 pixels down, and GetItemIndex hit-tests with the same offset.
                int itemTop = (RowHeight * index) + 6;

                // Text area: the row inset by 4, then trimmed by RowHeight on the left, where the
                // check image sits, and by 10 on the right.
                Rectangle itemRow = new Rectangle(contentRect.Left, itemTop, contentRect.Width, RowHeight);
                itemRow.Inflate(-4, -4);

                itemRow = itemRow.TrimLeft(RowHeight);
                itemRow = itemRow.TrimRight(10);

                Rectangle clientRect = new Rectangle(0, 0, Width, Height);

                // Shading spans the full client width, inset 7 at the sides and 2 at the top and
                // bottom. For index 1 the row starts at y = 28.
                Rectangle highlightRect = new Rectangle(clientRect.Left, itemTop, clientRect.Width, RowHeight);
                highlightRect.Inflate(-7, -2);

                // Hover shading is skipped on the selected row, so the darker selected shading is
                // what shows there.
                if (lasthoveredindex == index && selectedindex != index)
                {
                    using (Brush darkBrush = new SolidBrush(Color.FromArgb(89, 89, 89)))
                    {
                        g.FillRectangle(darkBrush, highlightRect);
                    }
                }

                if (selectedindex == index)
                {
                    using (Brush darkBrush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                    {
                        g.FillRectangle(darkBrush, highlightRect);
                    }

                    // The check is placed 15 pixels in and centred vertically. Both images are
                    // sized from checkunselected's dimensions.
                    g.DrawImage(checkselected, highlightRect.RelativeCenterVertically(new Rectangle(15, 0, checkunselected.Width, checkunselected.Height)));
                }
                else
                {
                    g.DrawImage(checkunselected, highlightRect.RelativeCenterVertically(new Rectangle(15, 0, checkunselected.Width, checkunselected.Height)));
                }


                using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
                {
                    using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)
                    {
                        LineAlignment = StringAlignment.Center,
                        Alignment = StringAlignment.Far,
                        Trimming = StringTrimming.EllipsisCharacter
                    })
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        // Single line, right-aligned, with an ellipsis when the text is wider than
                        // itemRow.
                        g.DrawString(item.Text, font, Brushes.White, itemRow, format);
                    }
                }
            }


        }

        /// <summary>
        /// Measures with the same font that OnPaint uses. RecordingComboBox uses the result to
        /// widen its popup.
        /// </summary>
        public static Size GetTextSize(ObjectType item)
        {
            Size size = Size.Empty;
            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
            {
                size = TextRenderer.MeasureText(item.Text, font);
            }
            return size;
        }

        public ObjectType SelectedItem
        {
            get
            {
                if (selectedindex == -1)
                    return null;

                // Any value other than -1 is used directly as a list index, so an out-of-range
                // SelectedIndex makes this throw.
                return List[selectedindex];
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedindex;
            }
            set
            {
                // Stored without a range check or a repaint.
                selectedindex = value;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Without the left button held, the move only updates hover. Dragging with the left
            // button held selects rows as if they were clicked, and clears hover.
            if (e.Button != MouseButtons.Left)
            {
                int hoveredindex = GetItemIndex(e.Location);

                if (hoveredindex != lasthoveredindex)
                {
                    lasthoveredindex = hoveredindex;
                    Invalidate();
                    Loggers.Capture.LogInformation("hovered item changed to {HoveredIndex}", hoveredindex);
                }
            }
            else
            {
                lasthoveredindex = -1;
                OnMouseDown(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A press outside every row returns -1 and leaves the current selection unchanged.
            int selectedindex = GetItemIndex(e.Location);

            if (selectedindex != -1)
            {
                this.selectedindex = selectedindex;

                if (this.selectedindex != lastselectedindex)
                {
                    lastselectedindex = this.selectedindex;
                    Invalidate();

                    Loggers.Capture.LogInformation("selected item changed to {SelectedIndex}", this.selectedindex);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Runs on every release, including one outside a row, so listeners are told even when
            // nothing changed.
            if (Parent is Popup popup)
            {
                popup.Close();
            }

            NotifySelectionChanged();
        }

        public event EventHandler SelectionChanged;

        private void NotifySelectionChanged()
        {
            // The selected item performs its action before the event subscribers run.
            if (SelectedItem != null)
            {
                SelectedItem.PerformAction();
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            lasthoveredindex = -1;
            Invalidate();
        }

        /// <summary>
        /// Linear scan over rows RowHeight tall starting at y = 6, each as wide as the client area.
        /// Contains excludes the bottom edge, so row 0 covers y 6–27 and row 1 covers y 28–49; y =
        /// 30 gives 1. A point above y = 6 or below the last row gives -1.
        /// </summary>
        private int GetItemIndex(Point p)
        {
            for (int index = 0; index < List.Count; index++)
            {
                ObjectType item = List[index];
                // Hit testing uses the same 6-pixel row offset as painting and the full client
                // width.
                int itemTop = (RowHeight * index) + 6;
                Rectangle clientRect = new Rectangle(0, 0, Width, Height);

                Rectangle itemRow = new Rectangle(clientRect.Left, itemTop, clientRect.Width, RowHeight);

                if (itemRow.Contains(p))
                {
                    return index;
                }
            }

            return -1;
        }

        private void InitializeComponent()
        {
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Name = "PopupOptions";
            ResumeLayout(false);
        }
    }
}
