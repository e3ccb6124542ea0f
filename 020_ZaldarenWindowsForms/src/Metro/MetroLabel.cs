/*
 * Label that takes its font from a LabelType choice and its colours from the theme, over a
 * transparent background. The constructor sets the styles, the transparent back colour and the
 * theme text colour, then applies the Normal font. Each later change of LabelType reapplies the
 * font through UpdateFont. Font and BackColor are shadowed read-only and hidden from the designer,
 * so they are only set here. Tooltip passes its text to the application-wide tool tip provider
 * captured when the label is created.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroLabel : Label
{
    public MetroLabel()
    {
        // ResizeRedraw repaints the whole label after every resize. SupportsTransparentBackColor
        // must be on before a transparent BackColor is accepted, which is why it comes before the
        // back colour is set.
        this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        // base is used because the shadowing BackColor property has no setter.
        base.BackColor = Color.Transparent;
        this.ForeColor = MetroTheme.ColorTable.LabelTextColor;
        UpdateFont();
    }

    private MetroLabelType labelType;

    [DefaultValue(MetroLabelType.Normal)]
    public MetroLabelType LabelType
    {
        get
        {
            return labelType;
        }
        set
        {
            if (labelType != value)
            {
                labelType = value;
                this.UpdateFont();
            }
        }
    }

    private void UpdateFont()
    {
        // Each type picks a font name and point size; for instance, Header is the regular theme
        // font at 16 and Primary the bold font at 32. Unknown values fall through to the Normal
        // size of 13.
        switch (this.LabelType)
        {
            case MetroLabelType.Header:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, 16, FontStyle.Regular);
                break;

            case MetroLabelType.SubHeader:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 14, FontStyle.Regular);
                break;

            case MetroLabelType.Primary:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.BoldFontname, 32, FontStyle.Regular);
                break;

            case MetroLabelType.Secondary:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 18, FontStyle.Regular);
                break;

            case MetroLabelType.SectionHeader:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 13, FontStyle.Regular);
                break;

            case MetroLabelType.Subtitle:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, 14, FontStyle.Regular);
                break;

            // The sub header font in black, whatever the theme's label colour.
            case MetroLabelType.SubHeaderBlack:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 14, FontStyle.Regular);
                // Only this case sets ForeColor; the other cases leave the current colour as it
                // is.
                base.ForeColor = Color.Black;
                break;

            case MetroLabelType.Normal:
            default:
                base.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, 13, FontStyle.Regular);
                break;
        }
    }

    /// <summary>
    /// Read-only here, so the font can only change through LabelType.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Font Font
    {
        get
        {
            return base.Font;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color ForeColor
    {
        get
        {
            return base.ForeColor;
        }
        set
        {
            base.ForeColor = value;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color BackColor
    {
        get
        {
            return base.BackColor;
        }
    }

    /// <summary>
    /// Taken once at construction; if it is null, tool tips are skipped for the whole life of this
    /// label.
    /// </summary>
    private readonly IToolTipProvider toolTipProvider = ZaldarenApplication.ToolTipProvider;
    private string tooltip = string.Empty;

    [DefaultValue("")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string Tooltip
    {
        get
        {
            return tooltip;
        }
        set
        {
            // Only a changed value reaches the provider, so the initial empty text is never sent.
            if (this.tooltip != value)
            {
                tooltip = value;
                this.SetToolTip(Tooltip);
            }
        }
    }

    private void SetToolTip(string toolTip)
    {
        // Nothing is registered in design mode.
        if (IDE.DesignMode || toolTipProvider == null)
        {
            return;
        }
        toolTipProvider.SetToolTip(this, toolTip, false);
    }
}
