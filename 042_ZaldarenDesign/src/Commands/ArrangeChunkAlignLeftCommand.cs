/*
 * Left-align command with an empty Text, whose left-align label is used as the ToolTipTitle
 * instead. Alignment, enabling and the image come from AlignLeftCommand, and the public
 * constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class ArrangeChunkAlignLeftCommand : AlignLeftCommand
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
                return Properties.Resources.AlignLeftCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkAlignLeftCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
