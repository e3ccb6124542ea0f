/*
 * Hidden, disabled command whose text reports how many entries the project's resource cache holds;
 * executing it does nothing.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class ResourceCacheCommand : BaseCommand
    {
        internal ResourceCacheCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            Visible = false;
        }

        public override string Text
        {
            get
            {
                if (Project != null && Project.Cache != null)
                {
                    var count = Project.Cache.Count;
                    // N0 formats with the current culture's group separators and no decimals, so
                    // 12345 becomes 12,345 under an English culture.
                    return $"Resource Cache: {count:N0}";
                }
                // Without an open project or cache the label reads N/A.
                return "Resource Cache: N/A";
            }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = false;
            Visible = false;
        }
    }
}
