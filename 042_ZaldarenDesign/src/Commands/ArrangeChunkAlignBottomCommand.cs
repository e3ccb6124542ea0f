/*
 * Bottom-align command with an empty Text, whose bottom-align label is used as the ToolTipTitle
 * instead. Alignment, enabling and the image come from AlignBottomCommand, and the public
 * constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public class ArrangeChunkAlignBottomCommand : AlignBottomCommand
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
                return Properties.Resources.AlignBottomCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkAlignBottomCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
