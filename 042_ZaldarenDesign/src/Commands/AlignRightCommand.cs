/*
 * Right variant of the shared align command. It supplies its label, the right-align stock image,
 * and the Right direction that BaseAlignCommand.OnExecute passes to Stage.AlignShapes. Only
 * derived types can call its protected constructor.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public class AlignRightCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignRightCommandText;
        }
    }


    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Right;
        }
    }

    #endregion

    #region Construction

    protected AlignRightCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignRight);
    }

    #endregion
}
