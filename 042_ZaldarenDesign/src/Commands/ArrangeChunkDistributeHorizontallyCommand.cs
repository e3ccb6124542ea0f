/*
 * Horizontal distribute command with an empty Text, whose horizontal-distribute label is used as
 * the ToolTipTitle instead. Execution and updating come from DistributeHorizontallyCommand, and
 * the public constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class ArrangeChunkDistributeHorizontallyCommand : DistributeHorizontallyCommand
    {
        #region Properties

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Properties.Resources.DistributeHorizontallyCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkDistributeHorizontallyCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
