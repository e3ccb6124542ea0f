/*
 * Creates a project from a template. Installed templates are copied if needed, and a file dialog
 * opens in the template directory. The chosen file is opened inside a new-project activity scope,
 * and only after a successful open is the project dispatched as ready for interaction.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Dialog = Zaldaren.Windows.Forms.VisualStyles.Dialog;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands;

public class FromStoryTemplateCommand : BaseCommand
{
	public override string Text => Resources.FromStoryTemplate;

	public override string ToolTipTitle => Resources.FromStoryTemplate;

	internal FromStoryTemplateCommand()
	{
		base.Image = StockResources.GetSharedImage(StockImages.Storyline);
	}

	protected override void OnExecute(params object[] values)
	{
		StoryFile.CopyInstalledTemplatesIfNeeded();
		using OpenFileDialog openFileDialog = new OpenFileDialog
		{
			Filter = Resources.ProjectTemplateOpenFilter,
			FilterIndex = 2
		};
		// FilterIndex is 1-based, so the second entry of the resource filter is preselected when
		// the dialog starts in the configured template directory.
		string templateDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.TemplateDirectory;
		openFileDialog.InitialDirectory = templateDirectory;
		if (Dialog.ShowDialog(openFileDialog) != DialogResult.OK)
		{
			return;
		}
		using (Zaldaren.Instances.EventSources.ProjectOps.Activities.NewProject())
		{
			OpenResult openResult = Command.Open(openFileDialog.FileName, loadExisting: true);
			bool opened = Command.CheckOpenResult(openResult, openFileDialog.FileName);
			// After a failed open, an already-current project is closed only when the main form's
			// view equals 1.
			if (openResult == OpenResult.Fail && ProjectFile.Current != null && ((MainFormBase)BaseCommand.MainForm).View == 1)
			{
				ProjectFile.Current.Close();
			}
			if (!opened)
			{
				return;
			}
		}
		// Reached only after a successful open. Forget starts the dispatch without awaiting it, so
		// this method returns at once.
		IProject project = BaseCommand.Project;
		if (project != null)
		{
			project.DispatchReadyForInteraction(true).Forget();
		}
	}

	protected override void OnUpdate()
	{
		base.Enabled = !ProjectFileBase<IProject>.Loading;
		base.Visible = true;
	}
}
