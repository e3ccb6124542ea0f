/*
 * Clears cached output for the open project by flushing its player cache and emptying two folders.
 * The folders are the project's preview folder and the Stage folder under the current project's
 * temp directory. The update logic keeps the command enabled but hidden.
 */
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Properties;
using System.IO;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonClearPublishCacheCommand : BaseCommand
    {
        private RibbonClearPublishCacheCommand()
        {
            Events = ProjectEvent.None;
        }

        public override string Text => "Clear Cache";

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            var file = ProjectFile;

            // Returns when there is no project file or it has no project; otherwise binds the
            // project for the steps below.
            if (file?.Project is not { } project) return;
            
            project.PlayerCache.Flush();

            DirectoryUtils.TryEmptyDirectory(project.PreviewFolder);
            // The temp directory comes from ProjectProvider.Current, not from the project bound
            // above.
            DirectoryUtils.TryEmptyDirectory(Path.Combine(ProjectProvider.Current.TempDirectory, "Stage"));
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = false;
        }
    }
}
