using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the toolkit's owner-drawn buttons. It tracks the mouse (in the control, pressed)
    /// and a latched <see cref="Down"/> state that a click toggles when <see cref="AllowDown"/> is
    /// set. The frame is drawn from <see cref="BitMap"/>, a strip of 22-pixel wide state columns
    /// (normal, hover, down, unused, pressed), stretched over the control by its corners and edges.
    /// </summary>
    public class BaseButton : Button
    {
        private const int StateWidth = 22;

        private bool down;
        private string tooltip;

        /// <summary>Shows the tooltips of the toolkit's buttons.</summary>
        public static IToolTipProvider ToolTipProvider
        {
            get => ZaldarenApplication.ToolTipProvider;
            set => ZaldarenApplication.ToolTipProvider = value;
        }

        /// <summary>Finds a loaded assembly by its simple name; null when none is loaded.</summary>
        public static Assembly GetAssembly(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
            ?? (typeof(BaseButton).Assembly.GetManifestResourceNames().Any(n => n.StartsWith(name + ".", StringComparison.Ordinal)) ? typeof(BaseButton).Assembly : null);

        public BaseButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Whether a click latches the button down (and the next one releases it).</summary>
        [DefaultValue(false)]
        public virtual bool AllowDown { get; set; }

        /// <summary>Whether the button is latched down.</summary>
        [DefaultValue(false)]
        public bool Down
        {
            get => down;
            set
            {
                if (down == value)
                    return;
                down = value;
                Invalidate();
            }
        }

        /// <summary>The gap between the image and the text.</summary>
        [DefaultValue(0)]
        public int ImageSpacer { get; set; }

        /// <summary>The button's tooltip, shown through <see cref="ToolTipProvider"/>.</summary>
        [DefaultValue(null)]
        public virtual string Tooltip
        {
            get => tooltip;
            set
            {
                tooltip = value;
                ToolTipProvider?.SetToolTip(this, value, false);
            }
        }

        [Browsable(false)]
        public bool IsMouseInControl { get; private set; }

        [Browsable(false)]
        public bool IsMouseDown { get; private set; }

        /// <summary>The state strip the frame is drawn from; none draws a plain frame.</summary>
        protected virtual Bitmap BitMap => null;

        /// <summary>Whether the corner pixels belong to the control's region (square corners).</summary>
        protected virtual bool IncludeCornersInRegion => false;

        protected override void OnMouseEnter(EventArgs e)
        {
            IsMouseInControl = true;
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            IsMouseInControl = false;
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                IsMouseDown = true;
            base.OnMouseDown(e);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            IsMouseDown = false;
            base.OnMouseUp(e);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            if (AllowDown)
                Down = !Down;
            base.OnClick(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var brush = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);
            DoDraw(e.Graphics);
        }

        /// <summary>Draws the frame of the current state, then the image and the text.</summary>
        protected virtual void DoDraw(Graphics g)
        {
            DoDrawFrame(g);
            DoDrawImage(g);
            DoDrawText(g);
        }

        protected virtual void DoDrawFrame(Graphics g)
        {
            Rectangle r = ClientRectangle;
            Bitmap bitmap = BitMap;
            if (bitmap == null)
            {
                if (IsMouseInControl || Down || IsMouseDown)
                {
                    using (var pen = new Pen(SystemColors.Highlight))
                        g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                return;
            }

            int column = StateColumn * StateWidth;
            if (column + StateWidth > bitmap.Width)
                column = 0;
            int corner = Math.Min(5, Math.Min(bitmap.Height, StateWidth) / 2);
            int middle = StateWidth - 2 * corner;
            int middleHeight = bitmap.Height - 2 * corner;
            // Corners at their size, edges and centre stretched.
            DrawPart(g, bitmap, new Rectangle(r.Left, r.Top, corner, corner), new Rectangle(column, 0, corner, corner));
            DrawPart(g, bitmap, new Rectangle(r.Right - corner, r.Top, corner, corner), new Rectangle(column + StateWidth - corner, 0, corner, corner));
            DrawPart(g, bitmap, new Rectangle(r.Left, r.Bottom - corner, corner, corner), new Rectangle(column, bitmap.Height - corner, corner, corner));
            DrawPart(g, bitmap, new Rectangle(r.Right - corner, r.Bottom - corner, corner, corner), new Rectangle(column + StateWidth - corner, bitmap.Height - corner, corner, corner));
            DrawPart(g, bitmap, new Rectangle(r.Left + corner, r.Top, r.Width - 2 * corner, corner), new Rectangle(column + corner, 0, middle, corner));
            DrawPart(g, bitmap, new Rectangle(r.Left + corner, r.Bottom - corner, r.Width - 2 * corner, corner), new Rectangle(column + corner, bitmap.Height - corner, middle, corner));
            DrawPart(g, bitmap, new Rectangle(r.Left, r.Top + corner, corner, r.Height - 2 * corner), new Rectangle(column, corner, corner, middleHeight));
            DrawPart(g, bitmap, new Rectangle(r.Right - corner, r.Top + corner, corner, r.Height - 2 * corner), new Rectangle(column + StateWidth - corner, corner, corner, middleHeight));
            DrawPart(g, bitmap, new Rectangle(r.Left + corner, r.Top + corner, r.Width - 2 * corner, r.Height - 2 * corner), new Rectangle(column + corner, corner, middle, middleHeight));
        }

        protected virtual void DoDrawImage(Graphics g)
        {
            Image image = Image;
            if (image == null)
                return;
            Rectangle r = ClientRectangle;
            int x = string.IsNullOrEmpty(Text) ? (r.Width - image.Width) / 2 : 4;
            var bounds = new Rectangle(x, (r.Height - image.Height) / 2, image.Width, image.Height);
            if (Enabled)
                g.DrawImage(image, bounds);
            else
                ControlPaint.DrawImageDisabled(g, image, bounds.X, bounds.Y, BackColor);
        }

        protected virtual void DoDrawText(Graphics g)
        {
            if (string.IsNullOrEmpty(Text))
                return;
            Rectangle r = ClientRectangle;
            if (Image != null)
            {
                int left = 4 + Image.Width + ImageSpacer;
                r = new Rectangle(left, r.Top, Math.Max(0, r.Width - left), r.Height);
            }
            DoDrawText(g, r);
        }

        /// <summary>Draws the text in the given bounds.</summary>
        protected virtual void DoDrawText(Graphics g, Rectangle r)
        {
            if (string.IsNullOrEmpty(Text))
                return;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                (Image != null ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter);
            TextRenderer.DrawText(g, Text, Font, r, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        /// <summary>0 normal, 1 hover, 2 down, 4 pressed: the column of <see cref="BitMap"/>.</summary>
        private int StateColumn
        {
            get
            {
                int state = 0;
                if (IsMouseInControl)
                    state = 1;
                if (Down)
                    state = 2;
                if (IsMouseDown)
                    state = 4;
                return state;
            }
        }

        private static void DrawPart(Graphics g, Bitmap bitmap, Rectangle destination, Rectangle source)
        {
            if (destination.Width <= 0 || destination.Height <= 0 || source.Width <= 0 || source.Height <= 0)
                return;
            g.DrawImage(bitmap, destination, source, GraphicsUnit.Pixel);
        }

        private void UpdateRegion()
        {
            if (IncludeCornersInRegion || Width <= 2 || Height <= 2)
            {
                Region = null;
                return;
            }
            // The four corner pixels are cut away so the frame looks rounded.
            var region = new Region(new Rectangle(0, 0, Width, Height));
            region.Exclude(new Rectangle(0, 0, 1, 1));
            region.Exclude(new Rectangle(Width - 1, 0, 1, 1));
            region.Exclude(new Rectangle(0, Height - 1, 1, 1));
            region.Exclude(new Rectangle(Width - 1, Height - 1, 1, 1));
            Region = region;
        }
    }
}
