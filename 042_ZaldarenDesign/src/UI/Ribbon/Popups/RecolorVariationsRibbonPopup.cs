/*
 * A colour popup for recolour variations, paired with a MoreColorsCommand that is created only
 * outside design mode. Before each opening, the current colour is taken from
 * FormatterContext.PictureVariation when the context is the recolour one. That colour is then
 * pushed into the command while the updating flag is set. When the command's colour changes at any
 * other time, it becomes the current colour and is reported as picked. The handler is detached
 * when the popup leaves its host.
 */
using System;
using System.ComponentModel;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class RecolorVariationsRibbonPopup : ColorRibbonPopup
{
    public RecolorVariationsRibbonPopup(string context)
        : base(context, true, false)
    {
        this.InitializeComponent();
    }

    private void InitializeComponent() {
        if (!Zaldaren.Configuration.IDE.DesignMode) {
            this.morecolors = CommandFactory<MoreColorsCommand>.Create();
        }
    }

    private IThemeColors themecolors;
    private ThemeColorScheme colorscheme;
    private MoreColorsCommand morecolors;
    
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IThemeColors ThemeColors
    {
        get
        {
            // With no colours assigned, the project's current theme colours are used.
            if (this.themecolors == null)
                return ProjectProvider.CurrentThemeColors;
            return this.themecolors;
        }
        set { this.themecolors = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
    public ThemeColorScheme ColorScheme {
        get {
            // Default means no scheme was assigned, so the project's current scheme is used.
            if (this.colorscheme == ThemeColorScheme.Default)
                return ProjectProvider.CurrentThemeColorScheme;
            return this.colorscheme;
        }
        set { this.colorscheme = value; }
    }

    public MoreColorsCommand MoreColors
    {
        get { return this.morecolors; }
    }

    protected override void OnRemovedFromHost(SandRibbonControlBase hostControl)
    {
        base.OnRemovedFromHost(hostControl);
        if (this.morecolors != null)
            this.morecolors.ColorChanged -= this.morecolors_ColorChanged;
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // This keeps a single subscription across popups; it is removed when removed from the host.
        if (this.morecolors != null)
        {
            this.morecolors.ColorChanged -= this.morecolors_ColorChanged;
            this.morecolors.ColorChanged += new EventHandler(this.morecolors_ColorChanged);
        }
        // Setting morecolors.Color below raises ColorChanged, and this flag stops the handler from
        // treating that as a user pick.
        this.updating = true;
        try
        {
            if (this.Context == FormatterContext.ColorContextRecolorVariation)
                this.CurrentColor = FormatterContext.PictureVariation;

            if (this.ThemeColors != null && this.morecolors!=null)
                this.morecolors.Color = this.CurrentColor.ToColor(ThemeColors, this.ColorScheme);
        }
        finally
        {
            this.updating = false;
        }
        base.OnBeforePopup(e);
    }

    /// <summary>
    /// Refreshes the colour list only, without the popup synchronisation done in OnBeforePopup.
    /// </summary>
    public void NotifyBeforePopup() { 
        PopulateColors();
    }

    private bool updating;
    private void morecolors_ColorChanged(object sender, EventArgs e) {
        if (!this.updating) {
            ThemeColor c = ThemeColor.FromColor(this.morecolors.Color, 100000);
            // A pick is reported only when the colour actually differs, so setting the same colour
            // again raises nothing.
            if (this.CurrentColor != c) {
                this.CurrentColor = c;
                this.NotifyColorPicked(c);
             }
        }
    }

}
