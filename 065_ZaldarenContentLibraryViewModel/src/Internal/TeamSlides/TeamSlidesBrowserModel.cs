/*
 * The view model for the team slides browser. It holds the injected controls and wires the
 * window's notifications to the browser settings: Accepted saves them and Canceled cancels them.
 * It also builds section titles, the no-results message, and the slides behind the current
 * selection. Dispose removes the handlers and then disposes the preview, the items, the folder
 * buttons and the extra disposable, in that order.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using ContentLibraryResources = global::Zaldaren.ContentLibrary.Resources.Properties.Resources;

internal sealed class TeamSlidesBrowserModel : ITeamSlidesBrowserModel
{
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly IBrowserSettings browserSettings;
	private readonly IDisposable disposable;

	public string Caption
	{
		get { return Resources.TeamSlides; }
	}

	public string Context
	{
		get { return Resources.TeamSlides; }
	}

	public INotifier       Notifier       { get; }
	public INotifications  Notifications  { get; }
	public IMarquee        Marquee        { get; }
	public IItems          Items          { get; }
	public IWindowSettings WindowSettings { get; }

	public ITabFocusManager TabFocusManager { get; }

	public IMetroColorTable ColorTable { get; }

	public ITeamFolderRadioButtons TeamFolderRadioButtons { get; }
	public IButton AddFolderButton { get; }
	public ISelection<string> ItemSelection { get; }
	public ISelection<string> FolderSelection { get; }
	public ITeamSlidesItemPreview Preview { get; }
	public IDisplayModeComboBox DisplayModeComboBox { get; }
	public ISortingSelection SortingSelection { get; }
	public ISearchTextBox SearchTextBox { get; }
	public IViewOptions ViewOptions { get; }

	public IEnumerable<ITeamSlide> SelectedSlides
	{
		get
		{
			// The item selection can hold template ids and slide ids. A selected template
			// contributes all of its slides, and a selected slide contributes itself. Concat keeps
			// duplicates, so selecting template T with slides a and b, together with slide a,
			// yields a, b, a.
			return this.teamSlidesManifest.Templates.Where(template => ItemSelection.Current.Contains(template.Id)).SelectMany(template => template.Slides)
				.Concat(this.teamSlidesManifest.Templates.SelectMany(template => template.Slides).Where(slide => this.ItemSelection.Current.Contains(slide.Id)));
		}
	}

	public TeamSlidesBrowserModel(ITeamSlidesManifest teamSlidesManifest
		,IBrowserSettings browserSettings
		,IDisposable disposable
		,IWindowState windowState
		,IMarquee marquee
		,IItems items
		,IWindowSettings windowSettings
		,ITabFocusManager tabFocusManager
		,IMetroColorTable metroColorTable
		,ITeamFolderRadioButtons teamFolderRadioButtons
		,IButton addFolderButton
		,ISelection<string> itemSelection
		,ISelection<string> folderSelection
		,ITeamSlidesItemPreview preview
		,IDisplayModeComboBox displayModeComboBox
		,ISortingSelection sortingSelection
		,ISearchTextBox searchTextBox
		,IViewOptions viewOptions)
	{
		this.teamSlidesManifest = teamSlidesManifest;
		this.browserSettings = browserSettings;
		this.disposable = disposable;

		// The window state object serves as both the notifier and the notification source.
		this.Notifier = windowState;
		this.Notifications = windowState;
		this.Marquee = marquee;
		this.Items = items;
		this.WindowSettings = windowSettings;
		this.TabFocusManager = tabFocusManager;
		this.ColorTable = metroColorTable;
		this.TeamFolderRadioButtons = teamFolderRadioButtons;
		this.AddFolderButton = addFolderButton;
		this.ItemSelection = itemSelection;
		this.FolderSelection = folderSelection;
		this.Preview = preview;
		this.DisplayModeComboBox = displayModeComboBox;
		this.SortingSelection = sortingSelection;
		this.SearchTextBox = searchTextBox;
		this.ViewOptions = viewOptions;
		// These subscriptions are undone at the start of Dispose.
		this.Notifications.Accepted += this.NotificationsAccepted;
		this.Notifications.Canceled += this.NotificationsCanceled;
	}

	public void Dispose()
	{
		this.Notifications.Accepted -= this.NotificationsAccepted;
		this.Notifications.Canceled -= this.NotificationsCanceled;
		this.Preview.Dispose();
		this.Items.Dispose();
		this.TeamFolderRadioButtons.Dispose();
		this.disposable.Dispose();
	}

	public string GetSectionTitle(string templateId)
	{
		ITeamTemplate template = this.teamSlidesManifest.GetTemplate(templateId);
		// The title is formatted from the template name and its slide count. The template returned
		// for the id is used without a null check.
		return String.Format(ContentLibraryResources.TemplateSectionTitleFormat, template.Name, template.Slides.Count());
	}

	public string GetNoResultsText()
	{
		// With no search text the message depends on the checked folder. Single throws unless
		// exactly one enumerated folder button is checked.
		if (String.IsNullOrEmpty(this.SearchTextBox.Text))
		{
			ITeamFolderRadioButton folderRadioButton = this.TeamFolderRadioButtons.Single(teamFolderRadioButton => teamFolderRadioButton.Checked);
			if (folderRadioButton.FolderType == TeamFolderType.DeletedProjects)
			{
				return ContentLibraryResources.NoDeletedProjects;
			}
			return ContentLibraryResources.EmptyFolder;
		}
		// With search text, the wording follows the display mode: projects in project mode, slides
		// otherwise.
		if (this.DisplayModeComboBox.Selected == DisplayMode.Project)
		{
			return ContentLibraryResources.NoProjectsMatchSearch;
		}
		return ContentLibraryResources.NoSlidesMatchSearch;
	}

	private void NotificationsAccepted(object sender, EventArgs e)
	{
		this.browserSettings.Save();
	}

	private void NotificationsCanceled(object sender, EventArgs e)
	{
		this.browserSettings.Cancel();
	}
}
