/*
 * Opens the info dialog for one Labs item, with the item view model as its data. The dialog is
 * shown centered against the current main form's window handle.
 */
using ElbeLia.StorylineLabs.View;
using ElbeLia.StorylineLabs.ViewModel;
using Zaldaren.Wpf.View;

using System.Diagnostics.CodeAnalysis;

namespace ElbeLia.StorylineLabs;

[ExcludeFromCodeCoverage(Justification = "Class is cohesive and easily visible upon inspection. Testing doubles guard against configuration changes. Functionality verified through maunal testing.")]
public class StorylineLabsDialogService : IStorylineLabsDialogService
{
    public void ShowFeatureDialog(StorylineLabsItemViewModel viewModel)
    {
        var dialog = new StorylineLabsFeatureInfoDialog(viewModel);
        dialog.ShowCenteredDialog(Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle);
    }
}
