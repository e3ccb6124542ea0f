/*
 * Registers the globalization services with an Autofac container. Exporters and XLIFF builders are
 * keyed by translation type or XLIFF version, so a consumer resolves the one matching the user's
 * chosen format. File dialog filter providers are singletons built from resource strings and
 * tagged with "Export" and/or "Import" metadata, which consumers can filter by. Dialogs, option
 * view models and settings are registered alongside them.
 */
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Internal.UI;
using Zaldaren.Globalization.Internal.Word;
using Zaldaren.Globalization.Internal.Xliff;
using Autofac;

namespace Zaldaren.Globalization
{
    public sealed class Module : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            
            // ExternallyOwned keeps the container from disposing the dialog, so whoever resolves
            // it must dispose it.
            builder.RegisterType<TranslationImportDialog>().As<ITranslationImportDialog>().ExternallyOwned();

            builder.RegisterType<XliffTranslationExportOptionsDialog>().As<IXliffTranslationExportOptionsView>().ExternallyOwned();
            // Each exporter is keyed by a TranslationType, so resolving with a key not registered
            // here finds no exporter.
            builder.RegisterType<XliffTranslationExporter>().Keyed<ITranslationExporter>(TranslationType.Xliff);
            builder.RegisterType<LegacyWordTranslationExporter>().Keyed<ITranslationExporter>(TranslationType.Word2Column);

            // register filters
            builder.Register(context => new FileDialogFilterProvider(FileDialogExtensionProvider.XliffExport, Properties.Resources.XliffFileDialogFilter, TranslationType.Xliff)).SingleInstance().AsImplementedInterfaces().WithMetadata("Export", true);
            // Import and export XLIFF share the same filter text but get separate providers,
            // because each uses its own extension provider and carries only its own metadata flag.
            builder.Register(context => new FileDialogFilterProvider(FileDialogExtensionProvider.XliffImport, Properties.Resources.XliffFileDialogFilter, TranslationType.Xliff)).SingleInstance().AsImplementedInterfaces().WithMetadata("Import", true);
            // The two-column Word filter also passes Word3Column and is tagged for both export and
            // import. The three-column filter below is tagged for export only.
            builder.Register(context => new FileDialogFilterProvider(FileDialogExtensionProvider.WordDocument, Properties.Resources.Word2ColumnFileDialogFilter, TranslationType.Word2Column, new[] { TranslationType.Word3Column })).SingleInstance().AsImplementedInterfaces().WithMetadata("Export", true).WithMetadata("Import", true);
            builder.Register(context => new FileDialogFilterProvider(FileDialogExtensionProvider.WordDocument, Properties.Resources.Word3ColumnFileDialogFilter, TranslationType.Word3Column)).SingleInstance().AsImplementedInterfaces().WithMetadata("Export", true);

            builder.RegisterType<OpenXmlWordTranslationExporter>().Keyed<ITranslationExporter>(TranslationType.OpenXmlWord2Column);
            builder.RegisterType<OpenXmlExportOptionsViewModel>().AsSelf();
            
            // Builders are singletons keyed by XliffVersion, so each version's builder instance is
            // shared by all resolutions.
            builder.RegisterType<Internal.Xliff.V1_2.XliffBuilder>().Keyed<IXliffBuilder>(XliffVersion.V1_2).SingleInstance();
            builder.RegisterType<Internal.Xliff.V2.XliffBuilder>().Keyed<IXliffBuilder>(XliffVersion.V2_0).SingleInstance();

            // Exposed only through its interfaces; a new instance is made per resolution.
            builder.RegisterType<GlobalizationExportSettings>().AsImplementedInterfaces();
            // Chooses the units that the exporters, the translators and the publish's source upload send.
            builder.RegisterType<TranslationItemProcessor>().As<ITranslationItemProcessor>().SingleInstance();

            builder.RegisterType<Internal.Xliff.ExportOptionsViewModel>().As<IXLiffExportOptionsViewModel>();
            builder.RegisterType<Internal.Word.ExportOptionsViewModel>().As<IWordExportOptionsViewModel>();

            // Registered as its concrete type only, and shared as one instance across the
            // container.
            builder.RegisterType<TranslationSettings>().SingleInstance();
        }
    }
}
