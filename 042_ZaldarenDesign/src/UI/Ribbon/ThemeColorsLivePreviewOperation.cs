/*
 * Previews a theme color set on a slide. The constructor saves InternalColors, assigns the new set
 * to Colors, repaints the stage, and commits the slide view when the form is a MainForm.
 */
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI.Ribbon;

public sealed class ThemeColorsLivePreviewOperation : RibbonLivePreviewOperation
{
    readonly Stage stage;
    readonly IThemeColors themecolors;
    readonly ISlideBase slide;

    public ThemeColorsLivePreviewOperation(LivePreviewEventArgs e, Stage stage, ISlideBase slide, IThemeColors themeColors) : base(e)
    {
        this.stage = stage;
        this.slide = slide;
        themecolors = this.slide.InternalColors;
        this.slide.Colors = themeColors;
            
        this.stage.Invalidate();
        (this.stage.FindForm() as MainForm)?.SlideView?.Commit(true, true);
    }

    /// <summary>
    /// Writes the saved set back into InternalColors and repaints; unlike the constructor, it does
    /// not commit the slide view.
    /// </summary>
    protected internal override void Revert()
    {
        slide.InternalColors = themecolors;
        stage.Invalidate();
        
    }
}
