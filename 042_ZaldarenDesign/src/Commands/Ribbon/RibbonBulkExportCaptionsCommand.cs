using System.Threading.Tasks;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.ClosedCaptions.Export;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// Exports the captions of every captioned medium of the project at once: asks for the format,
    /// the output and the destination, then writes them in the background.
    /// </summary>
    public sealed class RibbonBulkExportCaptionsCommand : AsyncBaseCommand
    {
        public override string Text => Zaldaren.Design.Properties.Resources.BulkExportCaptionsCommandText;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.BulkExportCaptionsCommandToolTipTitle;

        internal RibbonBulkExportCaptionsCommand()
        {
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ViewChanged;
        }

        private static IClosedCaptionsExportTargetProvider TargetProvider => ContainerFactoryBase.Container.Resolve<IClosedCaptionsExportTargetProvider>();

        protected override async Task OnExecuteAsync(params object?[]? values)
        {
            var project = ProjectProvider.Current;
            if (project == null)
            {
                return;
            }

            var targets = TargetProvider.GetTargets(project, project.Languages.DisplayLanguage);
            if (targets.Count == 0)
            {
                MessageBoxEx.ShowWarning(Zaldaren.Design.Properties.Resources.BulkExportCaptionsNoCaptionsMessage);
                return;
            }

            var environmentSettings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
            if (!BulkExportClosedCaptionsDialog.ShowDialog(MainForm, project, environmentSettings.ClosedCaptionsDirectory,
                    out var format, out var outputStructure, out var destinationPath))
            {
                return;
            }

            var service = ContainerFactoryBase.Container.Resolve<IClosedCaptionsBulkExportService>();
            var request = new ClosedCaptionsBulkExportRequest(destinationPath, format, outputStructure);
            var result = await Task.Run(() => service.Export(request, targets));

            if (result.ExportedCount == 0)
            {
                MessageBoxEx.ShowError(Zaldaren.Design.Properties.Resources.BulkExportCaptionsExportFailedMessage);
                return;
            }
            if (result.HasFailures)
            {
                MessageBoxEx.ShowWarning(Zaldaren.Design.Properties.Resources.BulkExportCaptionsExportPartialSuccessMessage);
            }
            BulkExportClosedCaptionsSuccessDialog.ShowDialog(MainForm, result.OutputPath);
        }

        protected override void OnUpdate()
        {
            var project = ProjectProvider.Current;
            Visible = true;
            Enabled = project != null && TargetProvider.HasTargets(project, project.Languages.DisplayLanguage);
        }
    }
}
