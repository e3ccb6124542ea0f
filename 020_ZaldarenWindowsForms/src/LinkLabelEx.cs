using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A one-link label drawn by the toolkit: an optional icon in the left margin, the text in the
    /// active colour (hover colour under the mouse, disabled colour when disabled), underlined as
    /// <see cref="LinkBehavior"/> says, a hand cursor and a focus rectangle. A click or Enter/Space
    /// raises Click.
    /// </summary>
    public class LinkLabelEx : Control
    {
        private Color activeColor = SystemColors.HotTrack;
        private Color hoverColor = SystemColors.Highlight;
        private Color disabledColor = SystemColors.GrayText;
        private int leftMargin;
        private LinkBehavior linkBehavior = LinkBehavior.HoverUnderline;
        private Image image;
        private ICommand command;

        public LinkLabelEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
            BackColor = Color.Transparent;
            TabStop = true;
            UpdateCursor();
        }

        /// <summary>
        /// The command the link runs when clicked; the link takes its enabled and visible state.
        /// </summary>
        [Browsable(false)]
        public ICommand Command
        {
            get => command;
            set
            {
                if (command == value)
                    return;
                if (command != null)
                    command.Updated -= command_Updated;
                command = value;
                if (command != null)
                {
                    command.Updated += command_Updated;
                    command_Updated(command, new CommandEventArgs(command));
                }
            }
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Enabled = e.Command.Enabled;
            Visible = e.Command.Visible;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            command?.Execute();
        }

        public Color ActiveColor
        {
            get => activeColor;
            set { activeColor = value; Invalidate(); }
        }

        public Color HoverColor
        {
            get => hoverColor;
            set { hoverColor = value; Invalidate(); }
        }

        public Color DisabledColor
        {
            get => disabledColor;
            set { disabledColor = value; Invalidate(); }
        }

        /// <summary>The room left of the text, where the icon is drawn.</summary>
        [DefaultValue(0)]
        public int LeftMargin
        {
            get => leftMargin;
            set { leftMargin = value; Invalidate(); }
        }

        [DefaultValue(LinkBehavior.HoverUnderline)]
        public LinkBehavior LinkBehavior
        {
            get => linkBehavior;
            set { linkBehavior = value; Invalidate(); }
        }

        public Image Image
        {
            get => image;
            set { image = value; Invalidate(); }
        }

        [Browsable(false)]
        public bool IsMouseInControl { get; private set; }

        /// <summary>The size of the text in the control's font.</summary>
        [Browsable(false)]
        public SizeF TextSize
        {
            get
            {
                using (Graphics g = CreateGraphics())
                    return TextRenderer.MeasureText(g, Text ?? string.Empty, Font, Size.Empty, TextFormatFlags);
            }
        }

        protected virtual TextFormatFlags TextFormatFlags =>
            TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;

        protected Color TextColor => !Enabled ? DisabledColor : IsMouseInControl ? HoverColor : ActiveColor;

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font, Size.Empty, TextFormatFlags);
            return new Size(text.Width + LeftMargin + Padding.Horizontal + 2, Math.Max(text.Height, image?.Height ?? 0) + Padding.Vertical + 2);
        }

        /// <summary>Sets the cursor the link shows under the mouse.</summary>
        protected virtual void UpdateCursor()
        {
            Cursor = Enabled ? Cursors.Hand : Cursors.Default;
        }

        /// <summary>The rectangle the focus frame is drawn on.</summary>
        protected virtual Rectangle GetFocusRectangle(Rectangle drawRectangle)
        {
            SizeF textSize = TextSize;
            return Rectangle.Round(new RectangleF(drawRectangle.X, (drawRectangle.Height - textSize.Height - 2f) / 2f, textSize.Width, textSize.Height + 2));
        }

        /// <summary>The part of the control over which the mouse counts as over the link.</summary>
        protected virtual Rectangle GetHoverRectangle() => ClientRectangle;

        /// <summary>Draws <see cref="Image"/> in the left margin.</summary>
        protected virtual void OnPaintIcon(PaintEventArgs e)
        {
            if (image == null)
                return;
            var bounds = new Rectangle(0, (Height - image.Height) / 2, image.Width, image.Height);
            if (Enabled)
                e.Graphics.DrawImage(image, bounds);
            else
                ControlPaint.DrawImageDisabled(e.Graphics, image, bounds.X, bounds.Y, BackColor);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OnPaintIcon(e);

            Rectangle textBounds = new Rectangle(LeftMargin, 0, Math.Max(0, ClientSize.Width - LeftMargin), ClientSize.Height);
            bool underline = LinkBehavior == LinkBehavior.AlwaysUnderline ||
                             (LinkBehavior == LinkBehavior.HoverUnderline && IsMouseInControl && Enabled);
            using (Font font = underline ? new Font(Font, Font.Style | FontStyle.Underline) : null)
                TextRenderer.DrawText(e.Graphics, Text, font ?? Font, textBounds, TextColor, TextFormatFlags);

            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(e.Graphics, GetFocusRectangle(textBounds));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetMouseInControl(GetHoverRectangle().Contains(e.Location));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetMouseInControl(false);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            UpdateCursor();
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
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

        protected override bool IsInputKey(Keys keyData) =>
            keyData is Keys.Enter or Keys.Space || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode is Keys.Enter or Keys.Space)
            {
                e.Handled = true;
                OnClick(EventArgs.Empty);
            }
        }

        private void SetMouseInControl(bool value)
        {
            if (IsMouseInControl == value)
                return;
            IsMouseInControl = value;
            Invalidate();
        }
    }
}
