/*
 * Opens the URL stored in the state of the web object held by FormatterContext. It is visible only
 * while such an object exists.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Shapes;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    public class WebObjectOpenCommand : BaseCommand
    {
        internal WebObjectOpenCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.WebObjectOpenCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            // WebObject is dereferenced without a check; the command is available only when
            // OnUpdate found it non-null.
            CommonUtils.OpenLink(UI.Ribbon.FormatterContext.WebObject.GetState().Url);
        }

        protected override void OnUpdate()
        {
            // Shown and enabled only when a slide base is current and a web object is in
            // FormatterContext.
            Visible = (ProjectProvider.CurrentSlideBase != null && UI.Ribbon.FormatterContext.WebObject != null);
            Enabled = Visible;
        }
    }
}
