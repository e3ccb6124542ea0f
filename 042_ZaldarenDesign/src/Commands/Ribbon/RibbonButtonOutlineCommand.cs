/*
 * Button outline command that keeps the generic shape-outline behavior and changes only its texts.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonButtonOutlineCommand : RibbonShapeOutlineCommand
    {

        #region Constructor

        protected RibbonButtonOutlineCommand()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The caption comes from the button border resource, so the ribbon shows this outline
        /// command as the border.
        /// </summary>
        public override string Text
        {
            get { return Resources.ButtonBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.ButtonBorderToolTipTitle; }
        }

        #endregion

    }
}
