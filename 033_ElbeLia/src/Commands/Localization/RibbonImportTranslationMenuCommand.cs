using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Internal;
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Localization
{
    /// <summary>
    /// The import entry of the localization menu's XLIFF/Word submenu: reads a translated file
    /// chosen in the translation import dialog and applies its targets to the course's text units,
    /// as one undo step; what could not be applied is reported.
    /// </summary>
    public sealed class RibbonImportTranslationMenuCommand : BaseCommand
    {
        public RibbonImportTranslationMenuCommand()
        {
            Events |= ProjectEvent.CurrentProjectChanged;
        }

        public override string Text => Zaldaren.Design.Properties.Resources.RibbonImportTranslationMenuCommandText;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.RibbonImportTranslationMenuCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            var project = Project;
            var container = ContainerFactoryBase.Container;
            using var dialog = container.Resolve<ITranslationImportDialog>();
            if (dialog.ShowDialog(project.Title, MainForm) != DialogResult.OK)
            {
                return;
            }

            var errors = new ImportErrors();
            try
            {
                var units = container.Resolve<ITranslationItemProcessor>()
                    .ProcessItems(TranslationTarget.Xliff, container.Resolve<ITranslationUnitProvider>())
                    .ToList();
                using (new BatchOperation("ImportTranslation", ProjectProvider.Current))
                {
                    if (dialog.ChosenTranslationType == TranslationType.Xliff)
                    {
                        XliffBuilderSelector.Resolve(dialog.FileName).ReadAndApply(project.Guid.ToString(), dialog.FileName, errors, units);
                    }
                    else
                    {
                        ImportWord(project.Guid.ToString(), container.Resolve<ITranslationUnitProvider>().RootNode, dialog.FileName, errors);
                    }
                }
            }
            catch (TranslationException e)
            {
                errors.AddError(e.Message);
            }

            if (errors.Messages.Count > 0)
            {
                MessageBoxEx.ShowError(string.Join(Environment.NewLine, errors.Messages));
            }
        }

        /// <summary>
        /// A Word document as the Word export writes it: its translations are applied to the
        /// course's units; a file that is in use or not such a document, and each unit that could
        /// not take its translation, is reported.
        /// </summary>
        private static void ImportWord(string projectId, ITranslationNode rootNode, string fileName, ImportErrors errors)
        {
            using var progress = new Zaldaren.Globalization.Internal.UI.ExportProgressDialog();
            var (failedLoads, result) = Zaldaren.Globalization.Internal.Word.OpenXmlWordTranslation.Load(projectId, rootNode, fileName, progress);
            if (result != TranslationLoadResult.Ok)
            {
                errors.AddError(result == TranslationLoadResult.FileInUse
                    ? Zaldaren.Globalization.Properties.Resources.FileInUseErrorMessage
                    : Zaldaren.Globalization.Properties.Resources.TranslationImportFailure);
                return;
            }

            foreach (var unit in failedLoads)
            {
                errors.AddError(string.Format(Zaldaren.Globalization.Properties.Resources.FailedToApplyTranslationToX, unit.DisplayName));
            }
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject;
        }

        private sealed class ImportErrors : ITranslationLoader
        {
            public List<string> Messages { get; } = new List<string>();

            public void AddError(string value) => Messages.Add(value);
        }
    }
}
