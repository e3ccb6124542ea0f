/*
 * Center-align command with an empty Text, whose center-align label is used as the ToolTipTitle
 * instead. Alignment, enabling and the image come from AlignCenterCommand, and the public
 * constructor sets Visible to true.
 */
namespace Zaldaren.Design.Commands
{
    public sealed class ArrangeChunkAlignCenterCommand : AlignCenterCommand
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
                return Properties.Resources.AlignCenterCommandText;
            }
        }

        #endregion

        #region Construction

        public ArrangeChunkAlignCenterCommand()
        {
            Visible = true;
        }

        #endregion
    }
}
