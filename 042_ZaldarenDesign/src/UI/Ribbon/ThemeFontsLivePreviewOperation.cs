/*
 * Previews a theme font set on the master slide of the given slide's root, not on the slide
 * itself. The constructor saves the master's fonts, assigns the new ones and repaints, and Revert
 * puts the saved fonts back.
 */
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI.Ribbon;

public sealed class ThemeFontsLivePreviewOperation : RibbonLivePreviewOperation
{
    readonly Stage stage;
    readonly IThemeFonts themefonts;
    readonly ISlideBase slide;

    public ThemeFontsLivePreviewOperation(LivePreviewEventArgs e, Stage stage, ISlideBase slide, IThemeFonts themeFonts) : base(e)
    {
        this.stage = stage;
        this.slide = slide.RootSlide.MasterSlide;
        themefonts = this.slide.Fonts;
        this.slide.Fonts = themeFonts;
        this.stage.Invalidate();
        (this.stage.FindForm() as MainForm)?.SlideView?.Commit(true, true);
    }

    protected internal override void Revert()
    {
        slide.Fonts = themefonts;
        stage.Invalidate();
        
    }
}
