/*
 * Contract for opening the detail dialog for one Labs feature item.
 */
using ElbeLia.StorylineLabs.ViewModel;

namespace ElbeLia.StorylineLabs;

public interface IStorylineLabsDialogService
{
    void ShowFeatureDialog(StorylineLabsItemViewModel viewModel);
}
