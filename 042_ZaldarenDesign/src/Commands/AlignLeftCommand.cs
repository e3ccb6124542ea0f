using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Left variant of the shared align command. It supplies its label, the left-align stock image, and
/// the Left direction that BaseAlignCommand.OnExecute passes to Stage.AlignShapes. Only derived
/// types can call its protected constructor.
/// </summary>
public class AlignLeftCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignLeftCommandText;
        }
    }


    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Left;
        }
    }

    #endregion

    #region Construction

    protected AlignLeftCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignLeft);
    }

    #endregion
}
