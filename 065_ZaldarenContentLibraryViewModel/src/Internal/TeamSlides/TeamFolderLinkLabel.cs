/*
 * Link label naming the folder of the single selected template, shown as "In <folder>". It is
 * visible only in Project mode, when no folder is selected and the text is non-empty. Clicking it
 * selects that folder. Text, Visible and FolderId are computed on each read. Any update of the
 * combo box or either selection raises both VisibleChanged and TextChanged, and listeners then
 * re-read the properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class TeamFolderLinkLabel : ILinkLabel
{
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly IDisplayModeComboBox displayModeComboBox;
	private readonly ISelection<string> itemSelection;
	private readonly ISelection<string> folderSelection;

	public event EventHandler VisibleChanged;
	public event EventHandler TextChanged;

	public bool Visible => displayModeComboBox.Selected == DisplayMode.Project &&
	                       folderSelection.IsEmpty &&
	                       !string.IsNullOrEmpty(Text);

	public string Text
	{
		get
		{
			// FolderId is empty when zero or several templates are selected; a null folder then
			// gives empty text, which also hides the label.
			var folder = teamSlidesManifest.GetFolder(FolderId);

			return folder == null ? string.Empty : string.Format(Resources.Properties.Resources.InX, folder.Name);
		}
	}

	/// <summary>
	/// Empty when zero or several templates are selected.
	/// </summary>
	private string FolderId => teamSlidesManifest.Templates.Where(template => itemSelection.Current.Contains(template.Id)).Take(2).ToList() is { Count: 1 } matches ? matches[0].FolderId ?? string.Empty : string.Empty;

	public TeamFolderLinkLabel(ITeamSlidesManifest teamSlidesManifest, IDisplayModeComboBox displayModeComboBox, ISelection<string> itemSelection, ISelection<string> folderSelection)
	{
		this.teamSlidesManifest = teamSlidesManifest;
		this.displayModeComboBox = displayModeComboBox;
		this.itemSelection = itemSelection;
		this.folderSelection = folderSelection;

		// Both change events fire on every update, even when neither value changed.
		displayModeComboBox.Updated += (_, __) => Update();
		itemSelection.Updated += (_, __) => Update();
		folderSelection.Updated += (_, __) => Update();
	}

	/// <summary>
	/// Click starts the same work as ClickAsync and ignores the returned task.
	/// </summary>
	public void Click() => ClickAsync();

	public Task ClickAsync()
	{
		// FolderId is recomputed at click time; with three templates selected it is empty, so an
		// empty id is set.
		folderSelection.Set(FolderId);

		return Task.FromResult(true);
	}

	private void Update()
	{
		OnVisibleChanged();
		OnTextChanged();
	}

	private void OnVisibleChanged()
	{
		VisibleChanged?.Invoke(this, EventArgs.Empty);
	}

	private void OnTextChanged()
	{
		TextChanged?.Invoke(this, EventArgs.Empty);
	}
}
