/*
 * This ribbon item runs the command registered as RibbonSaveAndReturn when it is executed. It is
 * created visible and enabled, but every update hides it.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class SaveAndReturnItemCommand : BaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal SaveAndReturnItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.Save_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.SaveAndReturnItemCommandText; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        #endregion

        #region Overriden Methods

        protected override void OnExecute(params object[] values)
        {
            // The command is looked up by name on every run, and this item adds no logic of its
            // own.
            Command.GetCommand("RibbonSaveAndReturn").Execute();
        }

        protected override void OnUpdate()
        {
            // The item is hidden on every update. Because Enabled requires Visible, it also ends
            // up disabled, whatever HasProject is.
            Visible = false;
            Enabled = Visible && HasProject;
            Refresh();
        }

        #endregion
    }
}
