/*
 * Hidden command, always disabled, whose text reports how many entries the current project's
 * player cache holds. When there is no project or no cache, the text reads N/A instead of a count.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Shows the number of entries in the publish cache.
    /// </summary>
    public sealed class PublishCacheCommand : BaseCommand
    {
        private const int PollingInterval = 1000;

        internal PublishCacheCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            Visible = false;
        }

        public override string Text
        {
            get
            {
                if (Project?.PlayerCache is not null)
                {
                    int count = Project.PlayerCache.Count;
                    // N0 formats with group separators and no decimals under the current culture,
                    // so a count of 12345 gives "Publish Cache: 12,345" in English cultures.
                    return "Publish Cache: " + count.ToString("N0");
                }

                return "Publish Cache: N/A";
            }
        }

        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Called when execute.
        /// </summary>
        /// <param name="values">The values.</param>
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = false;
            Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
