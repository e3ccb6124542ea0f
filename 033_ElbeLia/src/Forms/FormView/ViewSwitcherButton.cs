using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Forms.FormView
{
    /// <summary>
    /// Two side-by-side segments that switch the question side panel between the form view
    /// (index 0) and the slide view (index 1). Pressing a segment selects it; Click follows.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class ViewSwitcherButton : Control
    {
        private readonly string[] segments = { Resources.FormView, Resources.SlideView };
        private int selectedIndex;

        public ViewSwitcherButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                var index = Math.Max(0, Math.Min(segments.Length - 1, value));
                if (index != selectedIndex)
                {
                    selectedIndex = index;
                    Invalidate();
                }
            }
        }

        private Rectangle SegmentBounds(int index)
        {
            var width = Width / segments.Length;
            var left = index * width;
            var right = index == segments.Length - 1 ? Width : left + width;
            return new Rectangle(left, 0, right - left, Height);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                for (var i = 0; i < segments.Length; i++)
                {
                    if (SegmentBounds(i).Contains(e.Location))
                    {
                        SelectedIndex = i;
                        break;
                    }
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var border = new Pen(MetroTheme.ColorTable.WindowTextColor))
            {
                for (var i = 0; i < segments.Length; i++)
                {
                    var bounds = SegmentBounds(i);
                    var selected = i == selectedIndex;
                    if (selected)
                    {
                        using (var fill = new SolidBrush(SystemColors.Highlight))
                        {
                            e.Graphics.FillRectangle(fill, bounds);
                        }
                    }

                    TextRenderer.DrawText(e.Graphics, segments[i], Font, bounds,
                        selected ? SystemColors.HighlightText : MetroTheme.ColorTable.WindowTextColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    e.Graphics.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }
    }
}
