/*
 * Draws a small rounded, gradient-filled text badge, either as a hosted control or painted
 * directly onto a Graphics. As a control, FeatureBadge wraps an auto-sizing inner border panel
 * that holds a label. Its text, font and color properties just forward to those two children. The
 * static GetText, SizeForFontSize and PaintAtFontSize work without an instance: painting measures
 * the same text that sizing does, fills that rectangle, then draws the text inset to the right.
 * FeatureBadgeType.None yields empty text, an empty size and no painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    public sealed class FeatureBadge : Panel
    {

        /// <summary>
        /// These overrides read and write the child label, so InitializeComponent must have created
        /// it first.
        /// </summary>
        public override string Text { get => label.Text; set => label.Text = value; }
        public override Color ForeColor { get => label.ForeColor; set => label.ForeColor = value; }

        public override Font Font { get => label.Font; set => label.Font = value; }

        /// <summary>
        /// Forwarded to the inner panel, which builds its fill gradient from these two colors.
        /// </summary>
        public Color TopRightColor { get => panel.TopRightColor; set => panel.TopRightColor = value; }
        public Color BottomLeftColor { get => panel.BottomLeftColor; set => panel.BottomLeftColor = value; }
        public int BorderRadius { get => panel.BorderRadius; set => panel.BorderRadius = value; }
        public FeatureBadge()
        {
            // Must run before the assignments below, since each property forwards to a child
            // control that it creates.
            InitializeComponent();
            Text = NewText;
            label.ForeColor = DefaultLabelForeColor;
            TopRightColor = DefaultTopRightColor;
            BottomLeftColor = DefaultBottomLeftColor;
            BorderRadius = DefaultBorderRadius;
            Font = DefaultLabelFont;
        }

        public static Size SizeForFontSize(Graphics graphics, int fontSize, FeatureBadgeType type = FeatureBadgeType.New)
        {
            if (type == FeatureBadgeType.None)
            {
                return Size.Empty;
            }
            using (var font = new Font(MetroTheme.Fontname, fontSize))
            {
                // Measures the badge text in the theme font at fontSize; the font is created here
                // and disposed before returning, so only the size escapes.
                SizeF size = graphics.MeasureString(GetText(type), font);
                size.Width += 8;  // fudge number to allow for strechy padding on the right
                return size.ToSize();
            }
        }

        public static string GetText(FeatureBadgeType type) => type switch
        {
            FeatureBadgeType.New => NewText,
            FeatureBadgeType.None => string.Empty,
            FeatureBadgeType.Beta => BetaText,
            FeatureBadgeType.Labs => LabsText,
            _ => NewText,
        };


        public static void PaintAtFontSize(Graphics graphics, Point point, int fontSize, FeatureBadgeType type = FeatureBadgeType.New)
        {
            if (type == FeatureBadgeType.None)
            {
                return;
            }
            Size size = SizeForFontSize(graphics, fontSize, type);
            Rectangle rectangle = new Rectangle(point, size);
            // For New, Beta and Labs both ends of the gradient get the same color, so those badges
            // fill solidly. The two-color default pair applies only to enum values outside these
            // cases.
            Color topRight = type switch
            {
                FeatureBadgeType.New => DefaultNewColor,
                FeatureBadgeType.Beta => DefaultBetaColor,
                FeatureBadgeType.Labs => DefaultLabsColor,
                _ => DefaultTopRightColor,
            };
            Color bottomLeft = type switch
            {
                FeatureBadgeType.New => DefaultNewColor,
                FeatureBadgeType.Beta => DefaultBetaColor,
                FeatureBadgeType.Labs => DefaultLabsColor,
                _ => DefaultBottomLeftColor,
            };
            using (var gradientBrush = new LinearGradientBrush(rectangle, topRight, bottomLeft, LinearGradientMode.BackwardDiagonal))
            using (var pen = new Pen(DefaultLabelForeColor))
            {
                BorderPanel.PaintBorderedBackground(graphics, rectangle, DefaultBorderRadius, gradientBrush, pen);
                // Shifts the text right in proportion to the font size: 6 pixels at size 10, 9 at
                // size 15 (6 * 1.5), and 4 at size 7 (4.2 rounded). point is a struct parameter,
                // so the caller's value is untouched.
                point.Offset((int)Math.Round(6 * (fontSize / 10f)), 0);
                using (var font = new Font(MetroTheme.Fontname, fontSize))
                {
                    // Beta badges take the theme's ribbon text color; every other type draws
                    // white.
                    var color = type == FeatureBadgeType.Beta ? MetroTheme.ColorTable.RibbonChunkTextColor : Color.White;
                    gdi32.DrawText(graphics, GetText(type), font, point, color, TextFormatFlags.Left | TextFormatFlags.Top);
                }
            }
        }

        /// <summary>
        /// Nests badge, border panel and label. Both panels auto-size with GrowAndShrink so the
        /// badge tracks the label's text. The padding (6 left, 4 right, 1 bottom) matches the
        /// 6-pixel left inset the static painter uses at size 10.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            label = new MetroLabel
            {
                AutoSize = true, 
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
            };
            panel = new NewBadgeBorderPanel();
            panel.SuspendLayout();
            panel.Controls.Add(label);

            panel.AutoSize = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.Padding = new Padding(6, 0, 4, 1);
            panel.ResumeLayout();
            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            ResumeLayout();
        }

        /// <summary>
        /// Represents the default font size.
        /// </summary>
        public const int DefaultFontSize = 10;

        private Label label;
        private static readonly string NewText = Zaldaren.Resources.Properties.Resources.NewFeatureText;
        private static readonly string BetaText = Zaldaren.Resources.Properties.Resources.Beta;
        private static readonly string LabsText = Zaldaren.Resources.Properties.Resources.Labs;
        private static readonly Color DefaultLabelForeColor = Color.White;
        private static readonly Color DefaultTopRightColor = ColorTranslator.FromHtml("#21D2FE");
        private static readonly Color DefaultBottomLeftColor = ColorTranslator.FromHtml("#A236FE");
        private static readonly Color DefaultNewColor = ColorTranslator.FromHtml("#007AB8");
        private static readonly Color DefaultBetaColor = ColorTranslator.FromHtml("#99E4FF");
        private static readonly Color DefaultLabsColor = ColorTranslator.FromHtml("#0097FB");
        private static readonly int DefaultBorderRadius = 3;
        /// <summary>
        /// One Font instance is shared by every badge that keeps the default font.
        /// </summary>
        private static readonly Font DefaultLabelFont = new Font(MetroTheme.Fontname, 9);
        private NewBadgeBorderPanel panel;

        private sealed class NewBadgeBorderPanel : BorderPanel
        {
            public Color TopRightColor { get; set; }

            public Color BottomLeftColor { get; set; }

            protected override Pen GetBorderPen()
            {
                // The border is drawn in the panel's own background color.
                return new Pen(BackColor, 1);
            }

            protected override Brush GetBorderFillBrush()
            {
                // The gradient spans the whole client area diagonally, from the top-right color
                // toward the bottom-left one.
                return new LinearGradientBrush(ClientRectangle, TopRightColor, BottomLeftColor, LinearGradientMode.BackwardDiagonal);
            }
        }
    }
}
