/*
 * Right-align command with an empty Text, whose right-align label is used as the ToolTipTitle
 * instead. Alignment, enabling and the image come from AlignRightCommand, and the public
 * constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class ArrangeChunkAlignRightCommand : AlignRightCommand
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
                return Properties.Resources.AlignRightCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkAlignRightCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
