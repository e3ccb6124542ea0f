/*
 * Forwards execution, with the same arguments, to the command registered as
 * "RibbonChunkWebObjectOptions".
 */
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    public class WebObjectEditCommand : BaseCommand
    {
        internal WebObjectEditCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.WebObjectEditCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // The options command is looked up by name on each execution.
            var cmd = Command.GetCommand("RibbonChunkWebObjectOptions");
            cmd.Execute(values);
        }

        protected override void OnUpdate()
        {
            // Shown and enabled only when a slide base is current and FormatterContext holds a web
            // object.
            Visible = (ProjectProvider.CurrentSlideBase != null && UI.Ribbon.FormatterContext.WebObject != null);
            Enabled = Visible;
        }
    }
}
