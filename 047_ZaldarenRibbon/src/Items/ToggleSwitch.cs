using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// A check box drawn as an on/off switch: a rounded track filled with <see cref="OnColor"/> when
    /// checked and <see cref="OffColor"/> (outlined in <see cref="OffBorderColor"/>) when not, with its
    /// knob at the matching end, an optional icon before it and an optional badge after the text.
    /// </summary>
    public class ToggleSwitch : CheckBox
    {
        private const int TrackWidth = 28;
        private const int TrackHeight = 14;
        private const int IconSpacing = 4;
        private const int BadgePadding = 3;

        private Color onColor = SystemColors.Highlight;
        private Color offColor = SystemColors.Window;
        private Color offBorderColor = SystemColors.ControlDark;
        private Color badgeBackColor = SystemColors.Highlight;
        private Color badgeForeColor = SystemColors.HighlightText;
        private string badgeText;
        private Image icon;

        public Color OnColor
        {
            get => onColor;
            set { onColor = value; InvalidateDrawing(); }
        }

        public Color OffColor
        {
            get => offColor;
            set { offColor = value; InvalidateDrawing(); }
        }

        public Color OffBorderColor
        {
            get => offBorderColor;
            set { offBorderColor = value; InvalidateDrawing(); }
        }

        public Color BadgeBackColor
        {
            get => badgeBackColor;
            set { badgeBackColor = value; InvalidateDrawing(); }
        }

        public Color BadgeForeColor
        {
            get => badgeForeColor;
            set { badgeForeColor = value; InvalidateDrawing(); }
        }

        /// <summary>The badge's text; null or empty shows no badge.</summary>
        [DefaultValue(null)]
        public string BadgeText
        {
            get => badgeText;
            set
            {
                if (badgeText == value)
                    return;
                badgeText = value;
                InvalidateMeasure();
            }
        }

        /// <summary>The image shown before the switch; null shows none.</summary>
        [DefaultValue(null)]
        public Image Icon
        {
            get => icon;
            set
            {
                if (icon == value)
                    return;
                icon = value;
                InvalidateMeasure();
            }
        }

        protected override Size MeasureContent()
        {
            int iconWidth = icon != null ? TrackHeight + IconSpacing : 0;
            return new Size(iconWidth + TrackWidth, TrackHeight);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            Size size = base.MeasureCore(context);
            if (!string.IsNullOrEmpty(badgeText))
                size.Width += IconSpacing + MeasureBadge(context.Graphics).Width;
            return size;
        }

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            Graphics graphics = context.Graphics;
            Rectangle bounds = ContentBounds;
            SmoothingMode smoothing = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            try
            {
                if (icon != null)
                {
                    graphics.DrawImage(icon, new Rectangle(bounds.X, bounds.Y + (bounds.Height - TrackHeight) / 2, TrackHeight, TrackHeight));
                    bounds = new Rectangle(bounds.X + TrackHeight + IconSpacing, bounds.Y, bounds.Width - TrackHeight - IconSpacing, bounds.Height);
                }

                var track = new Rectangle(bounds.X, bounds.Y + (bounds.Height - TrackHeight) / 2, TrackWidth, TrackHeight);
                bool on = Checked;
                bool enabled = (state & DrawState.Disabled) == 0;
                using (GraphicsPath path = CreatePill(track))
                {
                    using (var fill = new SolidBrush(enabled ? (on ? onColor : offColor) : SystemColors.Control))
                        graphics.FillPath(fill, path);
                    if (!on)
                    {
                        using var border = new Pen(offBorderColor);
                        graphics.DrawPath(border, path);
                    }
                }

                int knobSize = TrackHeight - 4;
                int knobX = on ? track.Right - 2 - knobSize : track.X + 2;
                using (var knob = new SolidBrush(on ? Color.White : offBorderColor))
                    graphics.FillEllipse(knob, knobX, track.Y + 2, knobSize, knobSize);
            }
            finally
            {
                graphics.SmoothingMode = smoothing;
            }
        }

        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);
            if (string.IsNullOrEmpty(badgeText))
                return;

            Size size = MeasureBadge(context.Graphics);
            Rectangle text = TextBounds;
            var badge = new Rectangle(text.Right + IconSpacing, text.Y + (text.Height - size.Height) / 2, size.Width, size.Height);
            using (GraphicsPath path = CreatePill(badge))
            using (var back = new SolidBrush(badgeBackColor))
                context.Graphics.FillPath(back, path);
            using (var fore = new SolidBrush(badgeForeColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                context.Graphics.DrawString(badgeText, Font, fore, badge, format);
        }

        private Size MeasureBadge(Graphics graphics)
        {
            SizeF text = graphics.MeasureString(badgeText, Font);
            return new Size((int)text.Width + 2 * BadgePadding, (int)text.Height);
        }

        private static GraphicsPath CreatePill(Rectangle bounds)
        {
            var path = new GraphicsPath();
            int diameter = bounds.Height;
            path.AddArc(bounds.X, bounds.Y, diameter, diameter, 90, 180);
            path.AddArc(bounds.Right - diameter, bounds.Y, diameter, diameter, 270, 180);
            path.CloseFigure();
            return path;
        }
    }
}
