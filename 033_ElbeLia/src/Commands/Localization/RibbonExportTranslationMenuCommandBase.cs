using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Globalization;

namespace ElbeLia.Commands.Localization
{
    /// <summary>
    /// An entry of the localization menu's XLIFF/Word submenu: exports the course's text for
    /// translation with the exporter of its translation type.
    /// </summary>
    public abstract class RibbonExportTranslationMenuCommandBase : BaseCommand
    {
        protected RibbonExportTranslationMenuCommandBase()
        {
            Events |= ProjectEvent.CurrentProjectChanged;
        }

        protected abstract TranslationType TranslationType { get; }

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            var project = Project;
            ContainerFactoryBase.Container.ResolveKeyed<ITranslationExporter>(TranslationType)
                .Export(MainForm, ProjectFile.Current.FileName, project.ContainsCaptions(), project.ContainsThreeSixtyDegreeImage());
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject;
        }
    }

    public sealed class RibbonExportToXliffTranslationMenuCommand : RibbonExportTranslationMenuCommandBase
    {
        protected override TranslationType TranslationType => TranslationType.Xliff;

        public override string Text => Zaldaren.Design.Properties.Resources.RibbonExportToXliffTranslationMenuCommandText;
    }

    public sealed class RibbonExportToWordTranslationMenuCommand : RibbonExportTranslationMenuCommandBase
    {
        protected override TranslationType TranslationType => TranslationType.Word2Column;

        public override string Text => Zaldaren.Design.Properties.Resources.RibbonExportToWordTranslationMenuCommandText;
    }

    public sealed class RibbonExportToOpenXmlWordTranslationMenuCommand : RibbonExportTranslationMenuCommandBase
    {
        protected override TranslationType TranslationType => TranslationType.OpenXmlWord2Column;

        public override string Text => Zaldaren.Design.Properties.Resources.ExportToWordDocx;
    }
}
