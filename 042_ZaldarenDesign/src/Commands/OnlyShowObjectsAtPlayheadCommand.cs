/*
 * Toggles the timeline option that shows only the objects at the playhead, bound to Ctrl+H. The
 * option is stored on ProjectFile.TimelineService, and Checked is read back from it on every
 * update.
 */
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using Shortcut = System.Windows.Forms.Shortcut;

namespace Zaldaren.Design.Commands
{
    public sealed class OnlyShowObjectsAtPlayheadCommand : BaseCommand
    {
        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.Properties.Resources.OnlyShowObjectsAtPlayheadToolTip; }
        }

        public OnlyShowObjectsAtPlayheadCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ModeChanged;
            Shortcut = Shortcut.CtrlH;
        }

        protected override void OnExecute(params object[] values)
        {
            ProjectFile.TimelineService.OnlyShowObjectsAtPlayhead = !ProjectFile.TimelineService.OnlyShowObjectsAtPlayhead;
            // Called directly so Checked shows the new value at once, rather than after the next
            // project or mode event.
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            Checked = ProjectFile.TimelineService.OnlyShowObjectsAtPlayhead;
        }
    }
}
