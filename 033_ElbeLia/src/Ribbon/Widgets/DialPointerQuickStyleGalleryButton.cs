/*
 * Base gallery button for dial pointer quick styles. Clicking it stores its quick style as
 * DialPointerQuickStyle inside an undo grouping labelled with the PointerStyle resource string. To
 * draw, it resolves the dial style from the quick style, creates the matching dial painter, and
 * hands both to the subclass's ButtonPainter.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Shapes.Controls.Dials;
using StorylineResources = ElbeLia.Properties.Resources;
using DialItemsStorylineResources = ElbeLia.Design.UI.Ribbon.exFormatterContext;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public abstract class DialPointerQuickStyleGalleryButton : QuickStyleGalleryButton
{
    /// <summary>
    /// Each subclass supplies the painter that decides where in the button the pointer preview
    /// goes.
    /// </summary>
    protected abstract DialPointerQuickStyleButtonPainter ButtonPainter { get; }

    protected DialPointerQuickStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
    {
    }


    protected override void PerformQuickStyleSelection()
    {
        using (ProgramState.UndoManager.BeginUndoGrouping(StorylineResources.PointerStyle))
        {
            DialItemsStorylineResources.DialPointerQuickStyle = QuickStyle!;
        }
    }

    protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
    {
        var dialPointerStyle = DialPainterFactory.Create(DialPainterFactory.GetDialStyleFromQuickStyle(QuickStyle!));
        ButtonPainter.PaintPointerQuickStyleImage(dialPointerStyle, g, bounds, QuickStyle!, ProjectProvider.DrawingTheme!);
    }
}
