/*
 * Exports diagnostic logs to a zip file on the desktop under a unique name. The export runs behind
 * a cancelable progress dialog, and a success toast then offers to open the folder with the file
 * selected. The services are resolved from the container on first use and cached. Every update
 * disables and hides the command.
 */
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf;
using System;
using System.IO;
using Zaldaren.Design.Commands;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Threading;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Configuration;
using Zaldaren.Toast;

namespace ElbeLia.Commands
{
	public sealed class RibbonExportLogsCommand : BaseCommand
	{
		private JoinableTaskFactory? joinableTaskFactory;
		private IDiagnosticLogExporter? logExporter;
		private IToasterService? toasterService;

		public RibbonExportLogsCommand()
		{

		}

		public override string Text => "Export Logs";

		public override string ToolTipTitle => "Export Zaldaren diagnostic logs";


		private JoinableTaskFactory JoinableTaskFactory =>
			joinableTaskFactory ??= ContainerFactory.Container.Resolve<JoinableTaskFactory>();

		private IDiagnosticLogExporter LogExporter =>
			logExporter ??= ContainerFactory.Container.Resolve<IDiagnosticLogExporter>();

		private IToasterService ToasterService =>
			toasterService ??= ContainerFactory.Container.Resolve<IToasterService>();

		protected override void OnExecute(params object[] values)
		{
			// Cancellation ends the command silently without a toast; other exceptions are not
			// caught here.
			try
			{

				var destinationDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				var destinationFileName = Path.Combine(destinationDir, "Zaldaren-Logs.zip");
				// When the base name is taken, a different full path is returned; only its file
				// name is passed to the exporter, together with the desktop folder.
				var destinationFileFullName = FileHelper.GetUniqueFileName(destinationFileName);

				JoinableTaskFactory.RunWithProgress(
					(progress, cancellationToken) =>
					{

						// Wraps the exporter's integer percent as step data out of 100; for
						// example, 40 becomes step 40 of 100.
						var progressInt = new Progress<int>(percent =>
						{
							progress.Report(new ThreadedWaitDialogProgressData
							{
								CurrentStep = percent,
								IsCancelable = true,
								TotalSteps = 100,
							});
						});

						return LogExporter.ExportLogsAsync(destinationDir, Path.GetFileName(destinationFileFullName), progressInt, cancellationToken);
					},
					MainForm.Handle,
					Text,
					"Exporting Zaldaren diagnostic logs…"
				);

				// Reached only after RunWithProgress returns without throwing.
				ToasterService.Pop(ToastType.Success, "Logs exported to " + destinationFileFullName, 5000, "Show In File Explorer", new Action(() =>
				{
					shell32.OpenFolderAndSelectFiles(destinationDir, new[] { destinationFileFullName });
				}));
			}
			catch (OperationCanceledException)
			{

			}
		}

		protected override void OnUpdate()
		{
			Enabled = false;
			Visible = false;
		}
	}
}
