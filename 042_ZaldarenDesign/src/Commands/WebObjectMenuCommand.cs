/*
 * A web object menu entry whose Execute does nothing. It only controls whether the entry appears,
 * based on the selection state.
 */
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    public sealed class WebObjectMenuCommand : BaseCommand
    {
        internal WebObjectMenuCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.WebObjectMenuCommandText; }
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
            // Visible and enabled together, only when a slide base is current and FormatterContext
            // holds a web object.
            Visible = (ProjectProvider.CurrentSlideBase != null && UI.Ribbon.FormatterContext.WebObject != null);
            Enabled = Visible;
        }
    }
}
