/*
 * Declares the team slides browser view model. It exposes folder radio buttons, an add-folder
 * button, separate item and folder selections, a preview, display mode and sorting controls, a
 * search box and view options. It also gives the selected slides, a section title for each
 * template id and a no-results text.
 */
using Zaldaren.Windows.Forms.ViewModel;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlidesBrowserModel : IBrowserModel
{
    string Context { get; }

    ITeamFolderRadioButtons TeamFolderRadioButtons { get; }

    IButton AddFolderButton { get; }

    ISelection<string> ItemSelection { get; }
    
    ISelection<string> FolderSelection { get; }

    ITeamSlidesItemPreview Preview { get; }

    IDisplayModeComboBox DisplayModeComboBox { get; }

    ISortingSelection SortingSelection { get; }

    ISearchTextBox SearchTextBox { get; }

    IViewOptions ViewOptions { get; }

    IEnumerable<ITeamSlide> SelectedSlides { get; }

    string GetSectionTitle(string templateId);

    string GetNoResultsText();
}
