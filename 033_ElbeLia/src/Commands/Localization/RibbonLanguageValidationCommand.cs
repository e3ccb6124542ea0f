using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Localization
{
    /// <summary>
    /// The language validation entry of the localization menu: its submenu holds the import, view and
    /// publish commands of the review, so executing it does nothing.
    /// </summary>
    public class RibbonLanguageValidationCommand : BaseCommand
    {
        public override string Text => Resources.LanguageValidation;
        public override string ToolTipTitle => string.Empty;

        public RibbonLanguageValidationCommand() : base()
        {
            Events = ProjectEvent.None;

            Image = StockResources.GetSharedImage(StockImages.Unknown);
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject;
        }
    }
}
