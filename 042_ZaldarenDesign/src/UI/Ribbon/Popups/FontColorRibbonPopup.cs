/*
 * Before the popup opens, it starts the colour selection from the formatter's current colour for
 * the popup's context: text, highlight, fill or outline. The more-colours command is then seeded
 * with that colour, resolved against the theme. The theme colours and colour scheme fall back to
 * the project's current ones when none were assigned. Subclasses can change the popup by
 * overriding InitializeComponent and the eyedropper command lookup.
 */
using System.Drawing;
using System.ComponentModel;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Drawing.Theme;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public class FontColorRibbonPopup : ColorRibbonPopup
{
    private MoreColorsCommand morecolors;
    private IThemeColors themecolors;
    private ThemeColorScheme colorscheme;

    protected virtual void InitializeComponent()
    {
    }

    protected virtual Zaldaren.Windows.Forms.ICommand GetEyeDropperCommandInstance()
    {
        return Zaldaren.Design.Commands.Command.GetCommand("EyeDropperFontColor");
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private IThemeColors ThemeColors { get => this.themecolors ?? ProjectProvider.CurrentThemeColors; set => this.themecolors = value; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private ThemeColorScheme ColorScheme { get => this.colorscheme != default(ThemeColorScheme) ? this.colorscheme : ProjectProvider.CurrentThemeColorScheme; set => this.colorscheme = value; }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        if (this.Context == FormatterContext.ColorContextFontColor)
        {
            // Text with no foreground colour starts from black, and text with no highlight starts
            // from Color.Empty; fill and outline colours are taken as they are.
            this.CurrentColor = FormatterContext.ForeColor ?? (ThemeColor)Color.Black;
        }
        else if (this.Context == FormatterContext.ColorContextFontHighlight)
        {
            this.CurrentColor = FormatterContext.BackColor ?? (ThemeColor)Color.Empty;
        }
        else if (this.Context == FormatterContext.ColorContextFillColor)
        {
            this.CurrentColor = FormatterContext.FillColor;
        }
        else if (this.Context == FormatterContext.ColorContextOutlineColor)
        {
            this.CurrentColor = FormatterContext.LineColor;
        }

        // CurrentColor must be assigned before this call, because the more-colours starting colour
        // is read from it; both happen before the base popup logic runs.
        this.SetMoreColorsStartingColor();
        base.OnBeforePopup(e);
    }

    protected virtual void SetMoreColorsStartingColor()
    {
        // Nothing is seeded when no theme colours are available or there is no more-colors
        // command.
        if (this.ThemeColors != null && this.morecolors != null)
        {
            this.morecolors.Color = this.CurrentColor.ToColor(this.ThemeColors, this.ColorScheme);
        }
    }

    /// <summary>
    /// The virtual InitializeComponent call runs a subclass override before that subclass's own
    /// constructor body.
    /// </summary>
    public FontColorRibbonPopup(string context) : base(context, true, false)
    {
        this.InitializeComponent();
    }

    protected FontColorRibbonPopup(string context, bool supportthemes, bool full, bool supportLivePreview) : base(context, supportthemes, full, supportLivePreview, true, false, null, null, false)
    {
        this.InitializeComponent();
    }
}
