/*
 * Middle-align command with an empty Text, whose middle-align label is used as the ToolTipTitle
 * instead. Alignment, enabling and the image come from AlignMiddleCommand, and the public
 * constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class ArrangeChunkAlignMiddleCommand : AlignMiddleCommand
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
                return Properties.Resources.AlignMiddleCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkAlignMiddleCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
