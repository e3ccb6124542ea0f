using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// One thumbnail of an <see cref="ImportGroupControl"/>: the item's picture above its name,
    /// highlighted as the item's style says for its state. A click or Space selects it by the
    /// view's rules, the arrow keys move to the neighbouring child, a double-click is reported to
    /// the group.
    /// </summary>
    public sealed class ImportChildControl : ImportViewBaseControl
    {
        private const int DefaultTextHeight = 30;
        private const int ThumbMargin = 4;

        private readonly ImportGroupControl group;
        private int frozen;

        public ImportChildControl(ImportGroupControl group, IImportItem item)
            : base(item)
        {
            this.group = group;
            Item = item;
            var view = group.View;
            if (view != null)
            {
                Size = new Size(view.ChildWidth, view.ChildHeight);
            }
        }

        internal IImportItem Item { get; }

        public int Row { get; set; }

        public int Col { get; set; }

        /// <summary>
        /// The group's view; null while messages are frozen, so that selection changes made then
        /// are not reported to the view.
        /// </summary>
        public override ImportGroupViewPanel View => this.frozen > 0 ? null : this.group.View;

        public void FreezeMessages()
        {
            this.frozen++;
        }

        public void ResumeMessages()
        {
            if (this.frozen > 0)
            {
                this.frozen--;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MakeHot();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Focus();

            if (e.Button == MouseButtons.Left)
            {
                Choose(ModifierKeys == Keys.Control);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            this.group.NotifyChildDoubleClicked(this);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            ImportChildControl next = null;
            switch (e.KeyCode)
            {
                case Keys.Space:
                    Choose(e.Control);
                    break;
                case Keys.Left:
                    next = this.group.GetChildAtColRow(Col - 1, Row);
                    break;
                case Keys.Right:
                    next = this.group.GetChildAtColRow(Col + 1, Row);
                    break;
                case Keys.Up:
                    next = this.group.GetChildAtColRow(Col, Row - 1);
                    break;
                case Keys.Down:
                    next = this.group.GetChildAtColRow(Col, Row + 1);
                    break;
            }

            if (next != null)
            {
                next.Focus();
                // In single selection the selection follows the keyboard.
                if (View != null && !View.AllowMultiSelect)
                {
                    next.Selected = true;
                }
            }
        }

        /// <summary>
        /// Multiple selection: a single-click view or a Ctrl click toggles the child, a plain click
        /// selects it alone. Single selection: selects it, or unselects it when it was selected
        /// and no selection is allowed.
        /// </summary>
        private void Choose(bool toggle)
        {
            var view = View;
            if (view == null)
            {
                return;
            }

            if (view.AllowMultiSelect && (view.SingleClickToSelect || toggle))
            {
                Selected = !Selected;
            }
            else if (view.AllowMultiSelect)
            {
                view.SelectNone();
                Selected = true;
            }
            else if (!Selected)
            {
                Selected = true;
            }
            else if (view.AllowNoSelection)
            {
                Selected = false;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var style = Item.ItemStyle;
            var textHeight = style?.TextRectHeight ?? DefaultTextHeight;
            var textOffset = style?.TextRectXOffset ?? 0;
            var thumbRect = new Rectangle(ThumbMargin, ThumbMargin, Width - ThumbMargin * 2, Math.Max(0, Height - textHeight - ThumbMargin * 2));
            var textRect = new Rectangle(textOffset, Height - textHeight, Width - textOffset, textHeight);

            var mode = Selected ? style?.SelectedHighlight : Hot ? style?.HoverHighlight : style?.NoneHighlight;
            var highlight = mode?.Color ?? (Selected ? MetroTheme.ColorTable.ToolButtonDownColor : Hot ? MetroTheme.ColorTable.ToolButtonHoverColor : Color.Transparent);
            if (highlight.A > 0)
            {
                using var brush = new SolidBrush(highlight);
                g.FillRectangle(brush, mode != null && mode.Area == ImportChildItemHighlightArea.IconOnly ? Rectangle.Inflate(thumbRect, 2, 2) : ClientRectangle);
            }

            var image = Thumbnail;
            if (image != null && thumbRect.Width > 0 && thumbRect.Height > 0)
            {
                // Icons keep their own size when they fit and the style does not scale them;
                // everything else is scaled down to fit, keeping its proportions.
                var ratio = Math.Min(thumbRect.Width / (float)image.Width, thumbRect.Height / (float)image.Height);
                if (ratio >= 1 && !(style?.ScaleIcons ?? false))
                {
                    ratio = 1;
                }

                var size = new Size((int)(image.Width * ratio), (int)(image.Height * ratio));
                var imageRect = new Rectangle(thumbRect.Left + (thumbRect.Width - size.Width) / 2, thumbRect.Top + (thumbRect.Height - size.Height) / 2, size.Width, size.Height);
                g.DrawImage(image, imageRect);

                var border = mode?.ThumbnailBorderColor ?? Color.Transparent;
                if (border.A > 0)
                {
                    using var pen = new Pen(border);
                    g.DrawRectangle(pen, imageRect.Left, imageRect.Top, imageRect.Width - 1, imageRect.Height - 1);
                }
            }

            using (var format = new StringFormat(style?.TextFormatFlags ?? 0))
            using (var textBrush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor))
            {
                format.Alignment = style?.TextAlignment ?? StringAlignment.Center;
                format.LineAlignment = style?.TextLineAlignment ?? StringAlignment.Near;
                format.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(Name, Font, textBrush, textRect, format);
            }

            if (Focused)
            {
                ControlPaint.DrawFocusRectangle(g, ClientRectangle);
            }
        }
    }
}
