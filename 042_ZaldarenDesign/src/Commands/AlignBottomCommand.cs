/*
 * Bottom variant of the shared align command. It supplies its label, the stock bottom-align image,
 * and the Bottom direction that BaseAlignCommand.OnExecute passes to Stage.AlignShapes. Only
 * derived types can call its protected constructor.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public class AlignBottomCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignBottomCommandText;
        }
    }

    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Bottom;
        }
    }

    #endregion

    #region Construction

    protected AlignBottomCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignBottom);
    }

    #endregion
}
