/*
 * Code-behind for the feature info dialog: it loads the markup and binds the given item view
 * model.
 */
using ElbeLia.StorylineLabs.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.StorylineLabs.View;

public partial class StorylineLabsFeatureInfoDialog : DialogWindow
{
    public StorylineLabsFeatureInfoDialog(StorylineLabsItemViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
    }
}
