/*
 * Ribbon button for inserting a text entry field, with its own image, access key and label. It
 * runs the base text entry command's execution.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTextEntryCommand : NewTextEntryCommand
{
    protected RibbonTextEntryCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Textentry2png);
        QuickAccessKey = "T";
    }

    public override string Text => Properties.Resources.RibbonTextEntryCommandText;

    protected override void OnExecute(params object?[] values)
    {
        // The base is called with no arguments, so any values passed to this command are not
        // forwarded.
        base.OnExecute();
    }
}
