/*
 * Ribbon command for button fill that inherits the generic shape-fill behavior unchanged and
 * overrides only the caption and tooltip with button resources.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;
using System.ComponentModel.Design;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonButtonFillCommand : RibbonShapeFillCommand
    {

        #region Constructor

        /// <summary>
        /// Protected, so only this class or derived classes can construct it directly.
        /// </summary>
        protected RibbonButtonFillCommand()
            : base()
        {

        }
        
        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.ButtonFill; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.ButtonFillToolTipTitle; }
        }

        #endregion

    }
}
