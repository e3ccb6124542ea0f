/*
 * Ribbon command for XLIFF/Word translation that is shown and enabled only when a project is open
 * and that project is not multi-language. Executing it does nothing here.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class TranslationXliffWordCommand : BaseCommand
    {
        protected internal TranslationXliffWordCommand()
        {
            Image = StockResources.GetSharedImage("translateExportXliffWord33x32.png");
            // CurrentProjectChanged is added to Events because both visibility and the tooltip
            // depend on the open project.
            Events |= ProjectEvent.CurrentProjectChanged;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.XliffWordTranslation; }
        }

        public override string ToolTipTitle
        {
            get
            {
                if (!Project.IsMultiLanguageProject)
                {
                    return string.Empty;
                }

                return Design.Properties.Resources.RibbonExportImportTranslationMenuCommandMultiLanguageToolTip;
            }
        }
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = Enabled = HasProject && !Project.IsMultiLanguageProject;
        }
    }
}
