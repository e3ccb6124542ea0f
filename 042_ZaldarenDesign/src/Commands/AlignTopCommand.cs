using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Aligns the selected shapes on their top edges through BaseAlignCommand.
/// </summary>
public class AlignTopCommand : BaseAlignCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return Properties.Resources.AlignTopCommandText;
        }
    }

    protected override AlignDirection AlignDirection
    {
        get
        {
            return AlignDirection.Top;
        }
    }

    #endregion

    #region Construction

    /// <summary>
    /// The constructor is protected so only subclasses, such as the chunk variant, can create it.
    /// </summary>
    protected AlignTopCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.AlignTop);
    }

    #endregion
}
