/*
 * Feature-gated toggle that flips the project's accessible-text variable between the strings
 * "True" and "False". OnUpdate shows and enables it only for projects using the new autofit
 * defaults, and checks it when the variable parses as true.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonToggleAccessibleTextCommand : FeatureCommand
    {
        public override string Text => Properties.Resources.ToggleAccessibleText;
        public override string ToolTipTitle => Properties.Resources.ToggleAccessibleTextTooltip;

        public override IFeature Feature => Features.AutofitImprovements;

        private RibbonToggleAccessibleTextCommand()
        {
            this.Events = ProjectEvent.CurrentProjectChanged;
        }

        protected override void OnExecute(params object[] values)
        {
            
            // Any value that does not parse as true becomes "True", including null, empty or
            // unparseable text; only a parsed true becomes "False". bool.ToString supplies the
            // capitalized strings.
            if(Project != null)
                Project.Variables.AccessibleTextVariable.Value = ((!(bool.TryParse(Project?.Variables?.AccessibleTextVariable?.Value?.ToLower(), out var accessible) && accessible))).ToString();
        }

        protected override void OnUpdate()
        {
            this.Visible = this.Enabled = Project != null && Project.UseNewAutofitDefaults;
            this.Checked = bool.TryParse(Project?.Variables?.AccessibleTextVariable?.Value?.ToLower(), out var accessible) && accessible;
        }
    }
}
