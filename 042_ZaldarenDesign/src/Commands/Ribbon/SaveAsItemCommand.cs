/*
 * This ribbon item forwards Save As to the command registered as SaveAs, passing its arguments
 * through unchanged. It stays visible and is enabled only while a project is open.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class SaveAsItemCommand : BaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal SaveAsItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.SaveAs_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.SaveAsItemCommandText; }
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
            // The SaveAs command is found by name on each run, and the values are forwarded
            // exactly as given.
            Command.GetCommand("SaveAs").Execute(values);
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Without a project, the item still shows but cannot be run.
            Enabled = HasProject;
        }

        #endregion
    }
}
