/*
 * Middle variant of the shared align command. It supplies its label, the vertical-center stock
 * image, and the Middle direction that BaseAlignCommand.OnExecute passes to Stage.AlignShapes.
 * Only derived types can call its protected constructor.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public class AlignMiddleCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignMiddleCommandText;
        }
    }


    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Middle;
        }
    }

    #endregion

    #region Construction

    protected AlignMiddleCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignVerticalCenter);
    }

    #endregion
}
