using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Zaldaren.Drawing;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// Draws the parts the Metro controls share: text, header text, check boxes and radio buttons,
/// drop arrows, control borders and drop shadows, the dialogs' bottom panel, text tabs, the pin
/// and dock glyphs and the progress bar. The colours come from <see cref="MetroTheme.ColorTable"/>.
/// </summary>
public static class MetroRenderer
{
    private const int CheckBoxSize = 14;
    private const int RadioSize = 14;
    private const int DropShadowSize = 3;

    private static IMetroColorTable ColorTable => MetroTheme.ColorTable;

    public static Font CreateHeaderFont() => new Font(MetroTheme.SemiLightFontname, 20f, FontStyle.Regular, GraphicsUnit.Pixel);

    public static Font CreateMenuItemFont() => new Font(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel);

    public static Font CreateDrawMetroTextTabFont(float sizeInPixels) => new Font(MetroTheme.SemiBoldFontname, sizeInPixels, FontStyle.Regular, GraphicsUnit.Pixel);

    public static TextFormatFlags CreateTextFormatFlags(ContentAlignment alignment, MetroRendererTextOptions options) =>
        CreateTextFormatFlags(RightToLeft.No, alignment, options);

    public static TextFormatFlags CreateTextFormatFlags(Control control, ContentAlignment alignment, MetroRendererTextOptions options) =>
        CreateTextFormatFlags(control.RightToLeft, alignment, options);

    /// <summary>The flags that lay out text at <paramref name="alignment"/> with the given options.</summary>
    public static TextFormatFlags CreateTextFormatFlags(RightToLeft rightToLeft, ContentAlignment alignment, MetroRendererTextOptions options)
    {
        TextFormatFlags flags = TextFormatFlags.NoPadding;

        flags |= alignment switch
        {
            ContentAlignment.TopLeft or ContentAlignment.TopCenter or ContentAlignment.TopRight => TextFormatFlags.Top,
            ContentAlignment.BottomLeft or ContentAlignment.BottomCenter or ContentAlignment.BottomRight => TextFormatFlags.Bottom,
            _ => TextFormatFlags.VerticalCenter,
        };
        flags |= alignment switch
        {
            ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter => TextFormatFlags.HorizontalCenter,
            ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight => TextFormatFlags.Right,
            _ => TextFormatFlags.Left,
        };

        options ??= new MetroRendererTextOptions();
        flags |= options.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
        if (options.ShowEllipsis)
            flags |= TextFormatFlags.EndEllipsis;
        if (!options.UseMnemonic)
            flags |= TextFormatFlags.NoPrefix;
        else if (!options.ShowKeyboardCues)
            flags |= TextFormatFlags.HidePrefix;
        if (rightToLeft == RightToLeft.Yes)
            flags |= TextFormatFlags.RightToLeft;
        return flags;
    }

    public static void DrawText(Graphics graphics, string text, Font font, Rectangle bounds, Color color, TextFormatFlags flags)
    {
        if (string.IsNullOrEmpty(text) || font == null)
            return;
        TextRenderer.DrawText(graphics, text, font, bounds, color, flags);
    }

    /// <summary>The caption of a form or panel in the header font; greyed when not active.</summary>
    public static void DrawHeaderText(Graphics graphics, string text, Rectangle bounds, bool active) =>
        DrawHeaderText(graphics, text, bounds, active ? ColorTable.WindowTextColor : ColorTable.WindowDisabledTextColor);

    public static void DrawHeaderText(Graphics graphics, string text, Rectangle bounds, Color color)
    {
        using (Font font = CreateHeaderFont())
            DrawText(graphics, text, font, bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }

    public static void DrawHeaderText(Control control, Graphics graphics, string text, Rectangle bounds)
    {
        TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
        if (control.RightToLeft == RightToLeft.Yes)
            flags |= TextFormatFlags.RightToLeft | TextFormatFlags.Right;
        using (Font font = CreateHeaderFont())
            DrawText(graphics, text, font, bounds, control.Enabled ? ColorTable.WindowTextColor : ColorTable.WindowDisabledTextColor, flags);
    }

    public static Rectangle GetCheckBoxRectangleFromClientRectangle(Rectangle clientRectangle, ContentAlignment alignment)
    {
        int top = clientRectangle.Top + (clientRectangle.Height - CheckBoxSize) / 2;
        int left = alignment switch
        {
            ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter => clientRectangle.Left + (clientRectangle.Width - CheckBoxSize) / 2,
            ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight => clientRectangle.Right - CheckBoxSize,
            _ => clientRectangle.Left,
        };
        return new Rectangle(left, top, CheckBoxSize, CheckBoxSize);
    }

    public static Rectangle GetRadioRectangleFromClientRectangle(Rectangle clientRectangle) =>
        new Rectangle(clientRectangle.Left, clientRectangle.Top + (clientRectangle.Height - RadioSize) / 2, RadioSize, RadioSize);

    public static void DrawCheckBox(Graphics graphics, CheckBoxState state, Rectangle bounds) =>
        DrawCheckBox(graphics, state, bounds, ContentAlignment.MiddleLeft);

    /// <summary>A check box in the state's colours (from the colour table), at the alignment in <paramref name="bounds"/>.</summary>
    public static void DrawCheckBox(Graphics graphics, CheckBoxState state, Rectangle bounds, ContentAlignment alignment)
    {
        ColorTable.CheckBoxColors.TryGetValue(state, out Tuple<Color, Color> colors);
        Color fill = colors?.Item1 ?? Color.Empty;
        Color glyph = colors?.Item2 ?? Color.Empty;
        if (glyph.IsEmpty)
            glyph = ColorTable.CheckBoxActiveColor;
        Color border = IsDisabled(state) ? ColorTable.CheckBoxInactiveColor : ColorTable.CheckBoxActiveColor;
        DrawCheckBox(graphics, state, bounds, fill, border, glyph, alignment);
    }

    public static void DrawCheckBox(Graphics graphics, CheckBoxState state, Rectangle bounds, Color fillColor, Color borderColor, Color glyphColor, ContentAlignment alignment)
    {
        Rectangle box = GetCheckBoxRectangleFromClientRectangle(bounds, alignment);
        if (!fillColor.IsEmpty)
        {
            using (var brush = new SolidBrush(fillColor))
                graphics.FillRectangle(brush, box);
        }
        using (var pen = new Pen(borderColor))
            graphics.DrawRectangle(pen, box.X, box.Y, box.Width - 1, box.Height - 1);

        if (IsChecked(state))
        {
            RenderWithSmoothingMode(SmoothingMode.AntiAlias, graphics, g =>
            {
                using (var pen = new Pen(glyphColor, 2f))
                {
                    g.DrawLines(pen, new[]
                    {
                        new PointF(box.Left + 3, box.Top + box.Height / 2f),
                        new PointF(box.Left + box.Width * 0.42f, box.Bottom - 4),
                        new PointF(box.Right - 3, box.Top + 3),
                    });
                }
            });
        }
        else if (IsMixed(state))
        {
            var inner = Rectangle.Inflate(box, -4, -4);
            using (var brush = new SolidBrush(glyphColor))
                graphics.FillRectangle(brush, inner);
        }
    }

    public static void DrawRadioButton(Graphics graphics, RadioButtonState state, Rectangle bounds)
    {
        Rectangle circle = GetRadioRectangleFromClientRectangle(bounds);
        circle.Width--;
        circle.Height--;
        bool disabled = state is RadioButtonState.CheckedDisabled or RadioButtonState.UncheckedDisabled;
        bool hot = state is RadioButtonState.CheckedHot or RadioButtonState.UncheckedHot;
        bool pressed = state is RadioButtonState.CheckedPressed or RadioButtonState.UncheckedPressed;
        bool isChecked = state is RadioButtonState.CheckedNormal or RadioButtonState.CheckedHot or RadioButtonState.CheckedPressed or RadioButtonState.CheckedDisabled;

        Color fill = disabled ? ColorTable.RadioButtonFillColorDisabled : pressed ? ColorTable.RadioButtonDownFillColor : hot ? ColorTable.RadioButtonHoverFillColor : ColorTable.RadioButtonFillColor;
        Color border = disabled ? ColorTable.RadioButtonBorderDisabledColor : pressed ? ColorTable.RadioButtonBorderDownColor : hot ? ColorTable.RadioButtonBorderHoverColor : ColorTable.RadioButtonBorderColor;

        RenderWithSmoothingMode(SmoothingMode.AntiAlias, graphics, g =>
        {
            using (var brush = new SolidBrush(fill))
                g.FillEllipse(brush, circle);
            using (var pen = new Pen(border))
                g.DrawEllipse(pen, circle);
            if (isChecked)
            {
                Rectangle dot = Rectangle.Inflate(circle, -3, -3);
                using (var brush = new SolidBrush(disabled ? ColorTable.RadioButtonCheckFillDisabledColor : ColorTable.RadioButtonCheckFillColor))
                    g.FillEllipse(brush, dot);
                using (var pen = new Pen(disabled ? ColorTable.RadioButtonCheckBorderDisabledColor : ColorTable.RadioButtonCheckBorderColor))
                    g.DrawEllipse(pen, dot);
            }
        });
    }

    /// <summary>A small filled triangle whose top-left corner is <paramref name="location"/>, pointing <paramref name="direction"/>.</summary>
    public static void DrawDropDownArrow(Graphics graphics, Point location, Color color, ArrowDirection direction)
    {
        const int Width = 7;
        const int Half = 4;
        Point[] points = direction switch
        {
            ArrowDirection.Up => new[] { new Point(location.X, location.Y + Half), new Point(location.X + Width, location.Y + Half), new Point(location.X + Width / 2, location.Y) },
            ArrowDirection.Left => new[] { new Point(location.X + Half, location.Y), new Point(location.X + Half, location.Y + Width), new Point(location.X, location.Y + Width / 2) },
            ArrowDirection.Right => new[] { new Point(location.X, location.Y), new Point(location.X, location.Y + Width), new Point(location.X + Half, location.Y + Width / 2) },
            _ => new[] { new Point(location.X, location.Y), new Point(location.X + Width, location.Y), new Point(location.X + Width / 2, location.Y + Half) },
        };
        using (var brush = new SolidBrush(color))
            graphics.FillPolygon(brush, points);
    }

    public static void DrawControlBorder(Graphics graphics, RectangleF bounds, bool hot, bool focused)
    {
        Color color = focused ? ColorTable.ButtonNormalFocusedBorderColor : hot ? ColorTable.ButtonNormalHoverBorderColor : ColorTable.ControlBorderColor;
        using (var pen = new Pen(color))
            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
    }

    /// <summary>The area right of and below <paramref name="control"/> (in its parent) that its shadow covers.</summary>
    public static Rectangle GetDropShadowBounds(Control control)
    {
        Rectangle b = control.Bounds;
        return new Rectangle(b.Left + DropShadowSize, b.Top + DropShadowSize, b.Width, b.Height);
    }

    /// <summary>Draws the shadow of <paramref name="control"/> on its parent's graphics.</summary>
    public static void DrawDropShadow(Graphics graphics, Control control)
    {
        if (!control.Visible)
            return;
        Rectangle b = control.Bounds;
        for (int i = DropShadowSize; i > 0; i--)
        {
            Color color = DrawingHelper.InterpolateColors(ColorTable.ControlDropShadowDarkColor, ColorTable.ControlDropShadowLightColor, (float)i / DropShadowSize);
            using (var pen = new Pen(color))
            {
                graphics.DrawLine(pen, b.Right - 1 + i, b.Top + i, b.Right - 1 + i, b.Bottom - 1 + i);
                graphics.DrawLine(pen, b.Left + i, b.Bottom - 1 + i, b.Right - 1 + i, b.Bottom - 1 + i);
            }
        }
    }

    /// <summary>The dialogs' bottom panel: its fill and the separator line on top; on the form's own bounds only the separator.</summary>
    public static void DrawMetroBottomPanel(Graphics graphics, Rectangle bounds, bool formBorder)
    {
        if (!formBorder)
        {
            using (var brush = new SolidBrush(ColorTable.WindowBottomPanelColor))
                graphics.FillRectangle(brush, bounds);
        }
        using (var pen = new Pen(ColorTable.FormBottomPanelSeperatorColor))
            graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
    }

    /// <summary>
    /// A text tab at <paramref name="bounds"/>: its text (bold when selected) and, when selected, a
    /// bar under it. Returns with <paramref name="bounds"/> narrowed to the tab's width.
    /// </summary>
    public static void DrawMetroTextTab(Graphics graphics, string text, ref Rectangle bounds, int padding, bool enabled, bool selected, float fontSizeInPixels, bool drawSelectionBar)
        => DrawMetroTextTab(graphics, text, ref bounds, padding, enabled, selected, fontSizeInPixels, ColorTable.TabTextColor, drawSelectionBar);

    /// <summary>
    /// A text tab as above in the theme's default font size, its unselected enabled text in
    /// <paramref name="textColor"/>.
    /// </summary>
    public static void DrawMetroTextTab(Graphics graphics, string text, ref Rectangle bounds, int padding, bool enabled, bool selected, Color textColor, bool drawSelectionBar)
        => DrawMetroTextTab(graphics, text, ref bounds, padding, enabled, selected, MetroTheme.DefaultFontSize, textColor, drawSelectionBar);

    private static void DrawMetroTextTab(Graphics graphics, string text, ref Rectangle bounds, int padding, bool enabled, bool selected, float fontSizeInPixels, Color textColor, bool drawSelectionBar)
    {
        using (Font font = CreateDrawMetroTextTabFont(fontSizeInPixels))
        {
            Size size = TextRenderer.MeasureText(graphics, text ?? string.Empty, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
            bounds.Width = size.Width + 2 * padding;
            Color color = selected ? ColorTable.TabTextSelectedColor : enabled ? textColor : ColorTable.WindowDisabledTextColor;
            DrawText(graphics, text, font, bounds, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            if (selected && drawSelectionBar)
            {
                using (var brush = new SolidBrush(ColorTable.TabSelectedColor))
                    graphics.FillRectangle(brush, bounds.Left, bounds.Bottom - 3, bounds.Width, 3);
            }
        }
    }

    /// <summary>
    /// A row of text tabs (text, selected, enabled), laid out from <paramref name="alignment"/>;
    /// returns each tab's text and bounds.
    /// </summary>
    public static List<Tuple<string, Rectangle>> DrawMetroTextTabs(Graphics graphics, IEnumerable<Tuple<string, bool, bool>> tabs, Rectangle bounds, ContentAlignment alignment,
        int spacing, float fontSizeInPixels, Color selectedColor, Color normalColor, Color disabledColor)
    {
        var result = new List<Tuple<string, Rectangle>>();
        using (Font font = CreateDrawMetroTextTabFont(fontSizeInPixels))
        {
            var sizes = new List<Tuple<string, bool, bool, Size>>();
            int total = 0;
            foreach (Tuple<string, bool, bool> tab in tabs)
            {
                Size size = TextRenderer.MeasureText(graphics, tab.Item1 ?? string.Empty, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
                sizes.Add(Tuple.Create(tab.Item1, tab.Item2, tab.Item3, size));
                total += size.Width;
            }
            total += Math.Max(0, sizes.Count - 1) * spacing;

            int x = alignment switch
            {
                ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter => bounds.Left + (bounds.Width - total) / 2,
                ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight => bounds.Right - total,
                _ => bounds.Left,
            };
            foreach (var tab in sizes)
            {
                var tabBounds = new Rectangle(x, bounds.Top, tab.Item4.Width, bounds.Height);
                Color color = !tab.Item3 ? disabledColor : tab.Item2 ? selectedColor : normalColor;
                DrawText(graphics, tab.Item1, font, tabBounds, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                result.Add(Tuple.Create(tab.Item1, tabBounds));
                x += tab.Item4.Width + spacing;
            }
        }
        return result;
    }

    /// <summary>A pin glyph: upright when pinned, lying when not.</summary>
    public static void DrawPin(Graphics graphics, Rectangle bounds, Color color, bool pinned)
    {
        int cx = bounds.Left + bounds.Width / 2;
        int cy = bounds.Top + bounds.Height / 2;
        using (var pen = new Pen(color))
        {
            if (pinned)
            {
                graphics.DrawRectangle(pen, cx - 2, cy - 5, 4, 6);
                graphics.DrawLine(pen, cx - 4, cy + 1, cx + 4, cy + 1);
                graphics.DrawLine(pen, cx, cy + 1, cx, cy + 5);
            }
            else
            {
                graphics.DrawRectangle(pen, cx - 1, cy - 2, 6, 4);
                graphics.DrawLine(pen, cx - 1, cy - 4, cx - 1, cy + 4);
                graphics.DrawLine(pen, cx - 5, cy, cx - 1, cy);
            }
        }
    }

    /// <summary>The dock (close) glyph: a cross in <paramref name="bounds"/>.</summary>
    public static void DrawDockIcon(Graphics graphics, Rectangle bounds, Color color)
    {
        Rectangle r = Rectangle.Inflate(bounds, -Math.Max(2, bounds.Width / 4), -Math.Max(2, bounds.Height / 4));
        RenderWithSmoothingMode(SmoothingMode.AntiAlias, graphics, g =>
        {
            using (var pen = new Pen(color, 1.5f))
            {
                g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                g.DrawLine(pen, r.Right, r.Top, r.Left, r.Bottom);
            }
        });
    }

    public static void DrawProgressBar(Graphics graphics, Rectangle bounds, int value, int maximum)
    {
        using (var brush = new SolidBrush(ColorTable.ProgressBarBackgroundColor))
            graphics.FillRectangle(brush, bounds);
        if (maximum > 0 && value > 0)
        {
            int width = (int)Math.Round(bounds.Width * Math.Min(1.0, (double)value / maximum));
            using (var brush = new SolidBrush(ColorTable.ProgressBarForegroundColor))
                graphics.FillRectangle(brush, bounds.Left, bounds.Top, width, bounds.Height);
        }
        using (var pen = new Pen(ColorTable.ProgressBarBorderColor))
            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
    }

    /// <summary>Runs <paramref name="render"/> with the graphics set to <paramref name="mode"/>, then restores the mode.</summary>
    public static void RenderWithSmoothingMode(SmoothingMode mode, Graphics graphics, Action<Graphics> render)
    {
        SmoothingMode old = graphics.SmoothingMode;
        graphics.SmoothingMode = mode;
        try
        {
            render(graphics);
        }
        finally
        {
            graphics.SmoothingMode = old;
        }
    }

    private static bool IsChecked(CheckBoxState state) =>
        state is CheckBoxState.CheckedNormal or CheckBoxState.CheckedHot or CheckBoxState.CheckedPressed or CheckBoxState.CheckedDisabled;

    private static bool IsMixed(CheckBoxState state) =>
        state is CheckBoxState.MixedNormal or CheckBoxState.MixedHot or CheckBoxState.MixedPressed or CheckBoxState.MixedDisabled;

    private static bool IsDisabled(CheckBoxState state) =>
        state is CheckBoxState.CheckedDisabled or CheckBoxState.UncheckedDisabled or CheckBoxState.MixedDisabled;
}
