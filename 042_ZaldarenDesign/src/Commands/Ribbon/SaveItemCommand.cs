/*
 * This ribbon item runs the command registered as Save with the same arguments. After an update it
 * is always visible and is enabled only with an open project. Unlike the Save As item, it supplies
 * a tool tip title.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class SaveItemCommand : BaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal SaveItemCommand()
        {
            Visible = true;
            Enabled = true;
            Image = StockResources.GetSharedImage(StockImages.FileSave_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.SaveItemCommandText; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Properties.Resources.SaveItemCommandToolTipTitle; }
        }

        #endregion

        #region Overriden Methods

        protected override void OnExecute(params object[] values)
        {
            // The Save command is found by name on each run, so this item holds no save logic
            // itself.
            Command.GetCommand("Save").Execute(values);
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Without a project, the item still shows but is disabled.
            Enabled = HasProject;
        }

        #endregion
    }
}
