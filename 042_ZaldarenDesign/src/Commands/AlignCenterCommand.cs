/*
 * Center variant of the shared align command. It supplies its label, the horizontal-center stock
 * image, and the Center direction that BaseAlignCommand.OnExecute hands to Stage.AlignShapes. Its
 * constructor is protected, so only derived types call it.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public class AlignCenterCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignCenterCommandText;
        }
    }


    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Center;
        }
    }

    #endregion

    #region Construction

    protected AlignCenterCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignHorizontalCenter);
    }

    #endregion
}
