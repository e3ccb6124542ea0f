/*
 * Question-import command variant that changes only its label, to the ImportQuestions resource,
 * and its image, to the small question image.
 */
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonImportSlideQBSmallCommand : RibbonImportSlideQBCommand
{
    public override string Text => ElbeLia.Properties.Resources.ImportQuestions;

    private RibbonImportSlideQBSmallCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SmallQB);
    }
}
