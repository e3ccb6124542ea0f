using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Design.Localization;

/// <summary>
/// The callout at the top of the translation menu: a short text about the localization feature
/// and a button that leads to it, and, when shown, a second button that downloads an example
/// project. The primary button is drawn filled.
/// </summary>
public sealed class LocalizationCalloutPanel : WidgetBase
{
    private const int PanelWidth = 300;
    private const int Margin = 10;
    private const int ButtonHeight = 26;
    private const int ButtonSpacing = 8;

    private Rectangle calloutButtonBounds;
    private Rectangle downloadButtonBounds;

    public string BodyText { get; set; } = string.Empty;

    public string ButtonText { get; set; } = string.Empty;

    public string DownloadButtonText { get; set; } = string.Empty;

    public bool ShowDownloadButton { get; set; }

    public bool IsDownloadButtonPrimary { get; set; }

    public event EventHandler CalloutClicked;

    public event EventHandler DownloadExampleClicked;

    protected override Size MeasureCore(RenderingContext context)
    {
        var text = TextRenderer.MeasureText(context.Graphics, BodyText, Font, new Size(PanelWidth - 2 * Margin, int.MaxValue), TextFormatFlags.WordBreak);
        return new Size(PanelWidth, Margin + text.Height + Margin + ButtonHeight + Margin);
    }

    protected override void DrawForeground(RenderingContext context)
    {
        base.DrawForeground(context);
        var bounds = BoundsWithoutPadding;
        var textBounds = new Rectangle(bounds.Left + Margin, bounds.Top + Margin, bounds.Width - 2 * Margin, bounds.Height - 3 * Margin - ButtonHeight);
        TextRenderer.DrawText(context.Graphics, BodyText, Font, textBounds, SystemColors.ControlText, TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);

        var top = bounds.Bottom - Margin - ButtonHeight;
        var left = bounds.Left + Margin;
        calloutButtonBounds = new Rectangle(left, top, ButtonWidth(context.Graphics, ButtonText), ButtonHeight);
        DrawButton(context.Graphics, calloutButtonBounds, ButtonText, !IsDownloadButtonPrimary);
        downloadButtonBounds = Rectangle.Empty;
        if (ShowDownloadButton)
        {
            downloadButtonBounds = new Rectangle(calloutButtonBounds.Right + ButtonSpacing, top, ButtonWidth(context.Graphics, DownloadButtonText), ButtonHeight);
            DrawButton(context.Graphics, downloadButtonBounds, DownloadButtonText, IsDownloadButtonPrimary);
        }
    }

    protected internal override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        if (calloutButtonBounds.Contains(e.Location))
        {
            CalloutClicked?.Invoke(this, EventArgs.Empty);
        }
        else if (ShowDownloadButton && downloadButtonBounds.Contains(e.Location))
        {
            DownloadExampleClicked?.Invoke(this, EventArgs.Empty);
        }
    }

    private int ButtonWidth(Graphics graphics, string text) => TextRenderer.MeasureText(graphics, text, Font).Width + 2 * Margin;

    private void DrawButton(Graphics graphics, Rectangle bounds, string text, bool primary)
    {
        var back = primary ? SystemColors.Highlight : SystemColors.Control;
        var fore = primary ? SystemColors.HighlightText : SystemColors.ControlText;
        using (var brush = new SolidBrush(back))
        {
            graphics.FillRectangle(brush, bounds);
        }

        graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
        TextRenderer.DrawText(graphics, text, Font, bounds, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
    }
}
