/*
 * Exposes the team folder radio buttons as a sequence that, while a search is active, leaves out
 * folders with no matching template. The Updated event passes subscriptions straight to the
 * injected updateable, and Dispose disposes each wrapped button. Enumeration reads the search
 * criteria, display mode and manifest at the moment it is called, so each enumeration reflects the
 * current state.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

internal sealed class TeamFolderRadioButtons : ITeamFolderRadioButtons
{
	private readonly IEnumerable<ITeamFolderRadioButton> folderRadioButtons;
	private readonly IUpdateable foldersUpdateable;
	private readonly ITeamSlidesSearchCriteria teamSlidesSearchCriteria;
	private readonly ITeamSlidesManifest teamSlidesManifest;
	private readonly IDisplayModeComboBox displayModeComboBox;

	public event EventHandler Updated
	{
		add { this.foldersUpdateable.Updated += value; }
		remove { this.foldersUpdateable.Updated -= value; }
	}

	public TeamFolderRadioButtons(IEnumerable<ITeamFolderRadioButton> folderRadioButtons
		,IUpdateable foldersUpdateable
		,ITeamSlidesSearchCriteria teamSlidesSearchCriteria
		,ITeamSlidesManifest teamSlidesManifest
		,IDisplayModeComboBox displayModeComboBox)
	{
		this.folderRadioButtons = folderRadioButtons;
		this.foldersUpdateable = foldersUpdateable;
		this.teamSlidesSearchCriteria = teamSlidesSearchCriteria;
		this.teamSlidesManifest = teamSlidesManifest;
		this.displayModeComboBox = displayModeComboBox;
	}

	public void Dispose()
	{
		foreach (ITeamFolderRadioButton folderRadioButton in this.folderRadioButtons)
		{
			folderRadioButton.Dispose();
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public IEnumerator<ITeamFolderRadioButton> GetEnumerator()
	{
		// With no search criteria every folder button is returned, including folders that hold no
		// templates.
		if (this.teamSlidesSearchCriteria.Any == false)
		{
			return this.folderRadioButtons.GetEnumerator();
		}

		// In project display mode a template is tested on its own; in any other mode it matches
		// when at least one of its slides matches.
		Func<ITeamTemplate, bool> matchesSearch = teamTemplate =>
		{
			if (this.displayModeComboBox.Selected != DisplayMode.Project)
			{
				return teamTemplate.Slides.Any(teamSlide => this.teamSlidesSearchCriteria.Matches(teamSlide));
			}
			return this.teamSlidesSearchCriteria.Matches(teamTemplate);
		};

		// The all-projects and deleted-projects buttons are always kept. Any other button is kept
		// only if a non-archived template with the same folder id passes the search, so a folder
		// with no templates in the manifest is hidden during a search.
		return this.folderRadioButtons
			.Where(folderRadioButton => folderRadioButton.FolderType == TeamFolderType.AllProjects
			                            || folderRadioButton.FolderType == TeamFolderType.DeletedProjects
			                            || this.teamSlidesManifest.Templates
				                            .Where(teamTemplate => teamTemplate.FolderId == folderRadioButton.FolderId)
				                            .Any(teamTemplate => teamTemplate.Archived == false && matchesSearch(teamTemplate)))
			.GetEnumerator();
	}
}
