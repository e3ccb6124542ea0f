/*
 * Ribbon variant of the change-shape command that keeps the base behavior and only supplies its
 * own tooltip title and the quick access key E.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    internal class RibbonChangeShapeCommand : ChangeShapeCommand
    {
        #region constructor

        public override string ToolTipTitle
        {
            get
            {
                return Resources.ChangeShapeToolTipTitle;
            }
        }

        protected RibbonChangeShapeCommand()
            : base()
        {
            // Quick access key assigned after the base constructor has run.
            this.QuickAccessKey = "E";
        }

        #endregion

    }
}
