/*
 * A tool button that paints its own text block. The block holds a caption (Text, or DefaultText
 * when Text is empty), an optional image to its left, a description line, and an indented code
 * section with variable name, source, type and value, plus a stock image beside the name. The
 * tooltip is rebuilt from Text, then DefaultToolTipText, then DefaultText, word-wrapped at width
 * 38, when the text or DefaultToolTipText changes. Property setters act only on a real change. One
 * cached regular font is created in the constructor and disposed with the control.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using System;
using System.ComponentModel;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Metro;

#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

internal sealed class SpecialButton : MetroToolButton
{
    private string defaulttooltiptext = string.Empty;

    [DefaultValue("")]
    public string DefaultToolTipText
    {
        get => defaulttooltiptext;
        set
        {
            // Reassigning the same string does nothing, so the tooltip is only rebuilt when the
            // value actually differs.
            if (defaulttooltiptext != value)
            {
                defaulttooltiptext = value;
                SetToolTip();
            }
        }
    }

    private void SetToolTip()
    {
        // The tooltip is only rewritten once one exists; while Tooltip is null, nothing is wrapped
        // or assigned.
        if (Tooltip != null)
        {
            // The fallback goes Text, then DefaultToolTipText, then DefaultText; an empty or null
            // string at each step moves on to the next.
            var s = Text;
            if (string.IsNullOrEmpty(s))
            {
                s = DefaultToolTipText;
                if (string.IsNullOrEmpty(s))
                {
                    s = DefaultText;
                }
            }

            // Each wrapped line is added with AppendLine, so the tooltip ends with a line
            // terminator after the last line too.
            var lines = Zaldaren.Text.WordWrap.Wrap(s, 38);
            var sb = new System.Text.StringBuilder();
            foreach (var line in lines)
            {
                sb.AppendLine(line);
            }

            base.Tooltip = sb.ToString();
        }
    }

    /// <summary>
    /// Text is the first choice for the tooltip, so every text change rebuilds it.
    /// </summary>
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        SetToolTip();
    }

    private string defaulttext = string.Empty;

    [DefaultValue("")]
    public string DefaultText
    {
        get => defaulttext;
        set
        {
            if (defaulttext != value)
            {
                defaulttext = value;
                Invalidate();
            }
        }
    }

    private System.Drawing.Font textFont;

    /// <summary>
    /// The ??= keeps an existing font, so a repeated call creates nothing new; this 12-pixel
    /// regular font serves every line except the bold variable name.
    /// </summary>
    private void CreateTextFont()
    {
        textFont ??= (System.Drawing.Font)new Zaldaren.Drawing.DeviceIndependentFont(
                MetroTheme.Fontname,
                12,
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Lays text out top-down in one rectangle. Example: for bounds (0,0,100,60), the inflate gives
    /// (4,2,92,56); a 16-pixel-wide image then moves the text's left edge to 4+16+2=22.
    /// </summary>
    protected override void PaintText(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
    {
        var g = graphics;
        var rect = bounds;
        rect.Inflate(-4, -2);
        var s = Text;
        if (string.IsNullOrEmpty(s))
        {
            s = DefaultText;
        }

        if (Image is not null)
        {
            // With no caption to draw, the image moves 3 pixels left before it is drawn.
            if (string.IsNullOrEmpty(s))
            {
                rect.Offset(-3, 0);
            }

            g.DrawImage(Image, new System.Drawing.Rectangle(rect.Left, rect.Top, Image.Width, Image.Height), new System.Drawing.Rectangle(0, 0, Image.Width, Image.Height), System.Drawing.GraphicsUnit.Pixel);
            rect = System.Drawing.Rectangle.FromLTRB(rect.Left + Image.Width + 2, rect.Top, rect.Right, rect.Bottom);
        }

        using (var format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericDefault))
        {
            format.Alignment = System.Drawing.StringAlignment.Near;
            // With AutoSize off, text too long for the rectangle is cut with a path-style
            // ellipsis; with AutoSize on it is left untrimmed.
            format.Trimming = AutoSize ? System.Drawing.StringTrimming.None : System.Drawing.StringTrimming.EllipsisPath;
            format.LineAlignment = System.Drawing.StringAlignment.Near;
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            using (System.Drawing.Brush brTx = new System.Drawing.SolidBrush(MetroTheme.ColorTable.WindowTextColor))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.DrawString(s, textFont, brTx, rect, format);

                // The description is drawn 20 pixels below the caption's top in the same
                // rectangle; it is skipped when empty.
                s = Description;
                if (!string.IsNullOrEmpty(s))
                {
                    rect.Y += 20;
                    g.DrawString(s, textFont, brTx, rect, format);
                }

                //Code
                format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.LineLimit;
                // The code lines start 64 pixels right of the caption, and the width shrinks by
                // the same amount so the right edge stays put; the flags set above keep each line
                // on a single line.
                rect.X += 64;
                rect.Width -= 64;
                s = VariableName;
                if (!string.IsNullOrEmpty(s))
                {
                    // Each shown code line advances Y: the name 20 pixels, then source, type and
                    // value 16 each, and empty fields take no space. Example: caption at 2,
                    // description at 22, name at 42, source at 58.
                    rect.Y += 20;

                    // The bold font is created and disposed on every paint, unlike the cached
                    // regular font.
                    using (var font = new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
                    {
                        g.DrawString(s, (System.Drawing.Font)font, brTx, rect, format);
                    }
                }

                s = Source;
                if (!string.IsNullOrEmpty(s))
                {
                    rect.Y += 16;
                    g.DrawString(s, textFont, brTx, rect, format);
                }

                s = VariableType;
                if (!string.IsNullOrEmpty(s))
                {
                    rect.Y += 16;
                    // Type and value are wrapped in resource format strings before drawing.
                    g.DrawString(string.Format(Properties.Resources.TypeColonX, s), textFont, brTx, rect, format);
                }

                s = VariableValue;
                if (!string.IsNullOrEmpty(s))
                {
                    rect.Y += 16;
                    g.DrawString(string.Format(Properties.Resources.ValueColonX, s), textFont, brTx, rect, format);
                }
            }
        }

        // Moving back 62 pixels puts the stock image 2 pixels right of the code column's start;
        // its Y is a fixed 44, whatever the bounds. Example: text left 22 gives code X 86 and
        // image X 24.
        if (!string.IsNullOrEmpty(VariableName))
        {
            rect.X -= 62;
            // The image is fetched and disposed on each paint.
            using (var image = Resources.StockResources.GetImage(Resources.StockImages.OptionB))
            {
                var r = new System.Drawing.Rectangle(rect.X, 44, image.Width, image.Height);
                g.DrawImage(image, r, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
            }
        }
    }

    /// <summary>
    /// The setters of Description and the properties that follow only repaint on change; unlike
    /// DefaultToolTipText, they never touch the tooltip.
    /// </summary>
    private string description = string.Empty;

    public string Description
    {
        get => description;
        set
        {
            if (description != value)
            {
                description = value;
                Invalidate();
            }
        }
    }

    private string variablename = string.Empty;

    public string VariableName
    {
        get => variablename;
        set
        {
            if (variablename != value)
            {
                variablename = value;
                Invalidate();
            }
        }
    }

    private string source = string.Empty;

    public string Source
    {
        get => source;
        set
        {
            if (source != value)
            {
                source = value;
                Invalidate();
            }
        }
    }

    private string variabletype = string.Empty;

    public string VariableType
    {
        get => variabletype;
        set
        {
            if (variabletype != value)
            {
                variabletype = value;
                Invalidate();
            }
        }
    }

    private string variablevalue = string.Empty;

    public string VariableValue
    {
        get => variablevalue;
        set
        {
            if (variablevalue != value)
            {
                variablevalue = value;
                Invalidate();
            }
        }
    }

    #region ControlMethods

    /// <summary>
    /// Creating the font here means PaintText always has textFont available.
    /// </summary>
    public SpecialButton()
    { CreateTextFont(); }

    /// <summary>
    /// The cached font is released and nulled before the base cleanup, whatever the value of
    /// disposing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (textFont != null)
        {
            textFont.Dispose();
            textFont = null;
        }

        base.Dispose(disposing);
    }

    #endregion ControlMethods
}
