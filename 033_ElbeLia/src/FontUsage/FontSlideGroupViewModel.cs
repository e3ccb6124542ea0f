/*
 * Shows one slide's font usages as an expandable row whose item rows are built only when needed.
 * The constructor just keeps the slide group, and the first time IsExpanded becomes true,
 * EnsureItemsLoaded passes that group to FontUsageViewModelBuilder.PopulateItems to fill Items.
 */
using System.Collections.ObjectModel;
using Zaldaren.Design;

namespace ElbeLia.FontUsage;

internal sealed class FontSlideGroupViewModel : NotifyPropertyChangedSource
{
    private readonly IFontUsageActions actions;
    private readonly FontUsageSlideGroup pendingSlideGroup;

    private bool isExpanded;
    private bool itemsLoaded;

    public FontSlideGroupViewModel(IFontUsageActions actions, FontUsageSlideGroup slideGroup)
    {
        this.actions = actions;
        pendingSlideGroup = slideGroup;
        SlideName = slideGroup.SlideName;
    }

    public string SlideName { get; }

    public bool IsExpanded
    {
        get => isExpanded;
        set
        {
            if (SetField(ref isExpanded, value, nameof(IsExpanded)) && value)
            {
                EnsureItemsLoaded();
            }
        }
    }

    public ObservableCollection<FontUsageItemViewModel> Items { get; } = [];

    private void EnsureItemsLoaded()
    {
        if (itemsLoaded)
        {
            return;
        }

        // Set before populating and never reset, so collapsing and expanding again does not add
        // the items a second time.
        itemsLoaded = true;
        FontUsageViewModelBuilder.PopulateItems(actions, Items, pendingSlideGroup);
    }
}
