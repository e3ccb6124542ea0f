/*
 * Previews a background style on one slide. The constructor copies the style's color scheme and
 * appearance onto the slide with undo registration off, then marks the slide dirty and invalidates
 * the stage so it repaints.
 */
using Zaldaren.Undo;

namespace Zaldaren.Design.UI.Ribbon;

public sealed class SlideLivePreviewOperation : RibbonLivePreviewOperation
{
    readonly ISlideBase slide;
    readonly Stage stage;

    public SlideLivePreviewOperation(LivePreviewEventArgs e, Stage stage, ISlideBase slide) : base(e)
    {
        this.stage = stage;
        this.slide = slide;
    }

    public SlideLivePreviewOperation(LivePreviewEventArgs e, Stage stage, ISlideBase slide, IBackgroundStyle backgroundStyle) : this(e, stage, slide)
    {

        using (UndoManager?.DisableUndoRegistration())
        {
            this.slide.ColorScheme = backgroundStyle.ColorScheme;
            this.slide.Appearance.CopyFrom(backgroundStyle);

        }
        this.slide.MakeDirty(true);
        this.stage.Invalidate();

    }
}
