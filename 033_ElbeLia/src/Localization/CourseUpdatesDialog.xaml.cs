/*
 * Shows the course update settings dialog and, on confirm, returns the existing translation
 * settings with the glossary taken from the dialog's current selection.
 */
using Zaldaren.Wpf.View;

namespace ElbeLia.Localization;

/// <summary>
/// Represents the course updates dialog, which is based on the same as the translation settings dialog
/// </summary>
internal partial class CourseUpdatesDialog : DialogWindow
{
    public CourseUpdatesDialog(CourseUpdatesDialogViewModel viewModel)
    {
        CourseUpdatesDialogViewModel = viewModel;

        // Set before InitializeComponent so the bindings see the view model on load.
        DataContext = CourseUpdatesDialogViewModel;
        InitializeComponent();
    }

    private CourseUpdatesDialogViewModel CourseUpdatesDialogViewModel { get; }

    public CourseTranslationSettings ShowDialog(nint parentWindow)
    {
        var confirm = ShowCenteredDialog(parentWindow);
        // Only an explicit true confirms; cancel or close returns null. The record copy sets
        // GlossaryMeta to null when no glossary is selected or none exist, which clears a previous
        // one.
        return confirm == true
            ? (CourseTranslationSettings)CourseUpdatesDialogViewModel.ExistingSettings with
            {
                GlossaryMeta = CourseUpdatesDialogViewModel is { GlossarySelection: { } glossary, HasGlossaries: true }
                    ? new(CourseUpdatesDialogViewModel.GlossarySelection.GroupId,
                        CourseUpdatesDialogViewModel.GlossarySelection.Name,
                        CourseUpdatesDialogViewModel.GlossarySelection.SourceLanguageTag,
                        CourseUpdatesDialogViewModel.GlossarySelection.TargetLanguageTags)
                    : null
            }
            : null;
    }
}
