/*
 * Ribbon command that mirrors RibbonBulkExportCaptionsCommand. Execution is awaited on that
 * command, and its visibility and enabled state are copied after forcing it to update.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonBulkExportAllCaptionsCommand : AsyncBaseCommand
    {
        /// <summary>
        /// Resource key used to look up the menu icon by name.
        /// </summary>
        private const string MenuIconResourceKey = "ClosedCaptionsExportAllMenuItem16x16";

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.RibbonExportAllCaptionsCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.BulkExportCaptionsCommandToolTipTitle;
            }
        }

        internal RibbonBulkExportAllCaptionsCommand()
        {
            // ResourceManager.GetObject returns null for a missing key, so the icon stays null
            // rather than throwing.
            Image = (System.Drawing.Image?)Zaldaren.Resources.Properties.Resources.ResourceManager.GetObject(MenuIconResourceKey);
        }

        /// <summary>
        /// The same arguments are passed through unchanged, and this task completes when the other
        /// command's execution completes.
        /// </summary>
        protected override async Task OnExecuteAsync(params object?[] values)
        {
            // Delegate to RibbonBulkExportCaptionsCommand
            await Command.GetCommand<RibbonBulkExportCaptionsCommand>().ExecuteAsync(values);
        }

        protected override void OnUpdate()
        {
            var bulkCaptionsCommand = Command.GetCommand<RibbonBulkExportCaptionsCommand>();
            // The other command is updated first so the values copied below are current.
            bulkCaptionsCommand.Update();
            Visible = bulkCaptionsCommand.Visible;
            Enabled = bulkCaptionsCommand.Enabled;
        }
    }
}
