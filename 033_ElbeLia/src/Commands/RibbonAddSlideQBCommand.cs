/*
 * Add-slide variant with a question-mark icon and the NewSlide label. It also refreshes on view
 * changes, on top of the base events.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Commands.Slides;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands;

internal sealed class RibbonAddSlideQBCommand : RibbonAddSlideCommand
{
    public RibbonAddSlideQBCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.QuestionMarkMedium16);
        Events |= ProjectEvent.None | ProjectEvent.ViewChanged;
    }

    public override string Text => Resources.NewSlide;
}
