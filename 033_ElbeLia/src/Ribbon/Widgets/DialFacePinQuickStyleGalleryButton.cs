/*
 * Base button for dial face and dial pin quick-style galleries. To draw its preview it fills the
 * button white, builds a dial painter for its quick style, and paints the face into the rectangle
 * a subclass returns from GetPaintBounds. Clicking it stores its quick style as
 * DialFaceQuickStyle, for the face and pin variants alike.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes.Controls.Dials;
using System.Drawing;
using System.Drawing.Drawing2D;
using StorylineResources = ElbeLia.Properties.Resources;
using ItemsStorylineResources = ElbeLia.Design.UI.Ribbon.exFormatterContext;

namespace ElbeLia.Ribbon.Widgets;

public abstract class DialFacePinQuickStyleGalleryButton : QuickStyleGalleryButton
{
    /// <summary>
    /// Subclasses choose the part of the button the face is painted into.
    /// </summary>
    protected abstract Rectangle GetPaintBounds(Rectangle buttonBounds);
    protected override string GetShapeAppearanceKeyName => "DialFace";

    protected DialFacePinQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
    }

    protected override void PerformQuickStyleSelection()
    {
        // The grouping, labelled with the TrackStyle resource string, makes the assignment one
        // undoable step.
        using (ProgramState.UndoManager.BeginUndoGrouping(StorylineResources.TrackStyle))
        {
            ItemsStorylineResources.DialFaceQuickStyle = QuickStyle!;
        }
    }

    protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
    {
        // The white fill gives each preview an opaque background before the face is drawn with
        // antialiasing.
        g.FillRectangle(Brushes.White, bounds);
        g.SmoothingMode = SmoothingMode.AntiAlias;

        var dialFaceStyle = DialPainterFactory.CreateForDialFaceQuickStyle(QuickStyle!);
        var paintBounds = GetPaintBounds(bounds);
        var translateEventArgs = new PaintLayerEventArgs(
            null,
            g,
            paintBounds,
            paintBounds,
            0,
            (PaintState)983040L,
            DrawHandleState.Normal,
            string.Empty,
            null,
            null,
            ProjectProvider.DrawingTheme!);

        dialFaceStyle.PaintFace(translateEventArgs, QuickStyle!, paintBounds, 0);
    }
}
