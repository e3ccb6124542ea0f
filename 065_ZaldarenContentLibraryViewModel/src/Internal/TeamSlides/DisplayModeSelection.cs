/*
 * Keeps the item selection consistent with the display mode combo box. Each time the combo box
 * reports an update and something is selected, Project mode replaces the selection with the
 * template of the first selected id. Slide mode ensures the selection holds slide ids. Dispose
 * must be called to stop reacting to the combo box.
 */
using System;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class DisplayModeSelection : IDisposable
{
	private readonly IDisplayModeComboBox displayModeComboBox;
	private readonly ISelection<string> selection;
	private readonly ITeamSlidesManifest teamSlidesManifest;

	public DisplayModeSelection(IDisplayModeComboBox displayModeComboBox, ISelection<string> selection, ITeamSlidesManifest teamSlidesManifest)
	{
		this.displayModeComboBox = displayModeComboBox;
		this.selection = selection;
		this.teamSlidesManifest = teamSlidesManifest;

		displayModeComboBox.Updated += OnUpdated;
	}

	public void Dispose()
	{
		displayModeComboBox.Updated -= OnUpdated;
	}

	private void OnUpdated(object sender, EventArgs e)
	{
		// With nothing selected there is nothing to convert, and the First() calls below would
		// throw on an empty sequence.
		if (!selection.Current.Any())
		{
			return;
		}

		switch (displayModeComboBox.Selected)
		{
			case DisplayMode.Project:
				// GetTemplate is given whatever id is selected, slide or template, and Set
				// replaces the whole selection, so several selected ids collapse to one template
				// id.
				selection.Set(teamSlidesManifest.GetTemplate(selection.Current.First()).Id);
				break;
			case DisplayMode.Slide:
				// Ids that are already slides are kept; otherwise the first selected id's template's
				// first slide is selected, and First() throws when the template has no slides.
				if (selection.Current.All(id => teamSlidesManifest.GetTemplate(id).Slides.Any(slide => slide.Id == id)))
				{
					break;
				}
				selection.Set(teamSlidesManifest.GetTemplate(selection.Current.First()).Slides.First().Id);
				break;
			default:
				// Any DisplayMode value other than Project and Slide throws.
				throw new ArgumentOutOfRangeException();
		}
	}
}
