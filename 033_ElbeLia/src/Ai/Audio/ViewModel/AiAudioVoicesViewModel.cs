/*
 * A view model for the voices tab of the AI audio dialog that presents the provider's voices in a
 * filtered, sorted ListCollectionView and reports search and filter use to analytics. Whenever the
 * provider reloads its voices, the filter lists and view options are rebuilt from the loaded data,
 * and the user's earlier choices are restored where they still exist. The view's Filter predicate
 * combines several conditions: the search term, every filter's selected option, and the selected
 * view option. Every setter that changes one of these refreshes the view and raises HasResults. A
 * hideVoices flag, set before the tab is selected and cleared when its animation ends, empties the
 * list without showing the empty-results state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.Ai.Audio.Voices;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;
using Zaldaren.Wpf;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.Ai.Audio.ViewModel;

using Properties = ElbeLia.AI.Properties;

internal class AiAudioVoicesViewModel : AiAudioService
{
    public override AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

    public override string Header => Properties.Resources.AiAudioVoicesHeader;

    public override IconType Icon => IconType.Microphone;

    public override bool IsTab => true;

    public override bool HideFooter => false;

    public override AiAudioServiceType? BackToServiceType => null;

    public override string BackButtonText => string.Empty;

    public override bool ShowAddedVoices => true;

    private const string InteractionSetTaskType = "voice:search";
    private const string SearchLocation = "audio_ai_modal_my_voices";

    private int numberOfColumns;

    public override ElbeLia.Ai.AiAnalytics.InteractionSetData InteractionSetData => new ElbeLia.AI.Analytics.InteractionSetData
    {
        Id = this.analyticsReporter.InteractionSetId,
        WorkflowKey = null,
        TaskType = InteractionSetTaskType,
        ResourceType = InteractionSetResourceType,
        HasSourceContent = false
    };

    public int NumberOfColumns
    {
        get => numberOfColumns;
        set
        {
            // The early return skips the change notification when the column count stays the same,
            // so layout bindings only update on a real change.
            if (numberOfColumns == value) return;
            numberOfColumns = value;
            NotifyPropertyChanged(nameof(NumberOfColumns));
        }
    }

    private string searchTerm;
    private bool hideVoices;

    public string SearchTerm
    {
        get => searchTerm;
        set
        {
            var previous = searchTerm;
            searchTerm = value;
            // "Search Started" fires only when the term goes from blank to non-blank. For example,
            // "" to "a" reports the event, but "a" to "ab" and "ab" to "" do not.
            if (string.IsNullOrWhiteSpace(previous) && !string.IsNullOrWhiteSpace(value))
            {
                TrackAnalytics("Search Started", GetSearchAnalytics("search_location"));
            }
            VoicesView.Refresh();
            NotifyPropertyChanged(nameof(SearchTerm));
            NotifyPropertyChanged(nameof(HasResults));
        }
    }

    public AiAudioVoicesProvider VoicesProvider { get; }
    public ListCollectionView VoicesView { get; }

    /// <summary>
    /// While hideVoices is set, the view is empty, but this still returns true, so the
    /// empty-results state is not shown during the tab animation.
    /// </summary>
    public bool HasResults => VoicesView.Count > 0 || hideVoices;

    private List<VoiceFilter> filters = new List<VoiceFilter>();
    public List<VoiceFilter> Filters
    {
        get => filters;
        set
        {
            filters = value;
            NotifyPropertyChanged(nameof(Filters));
        }
    }

    private List<ViewOption> viewOptions = new List<ViewOption>();
    public List<ViewOption> ViewOptions
    {
        get => viewOptions;
        set
        {
            viewOptions = value;
            NotifyPropertyChanged(nameof(ViewOptions));
        }
    }

    private ViewOption selectedView;
    public ViewOption SelectedView
    {
        get => selectedView;
        set
        {
            selectedView = value;
            NotifyPropertyChanged(nameof(SelectedView));
            VoicesView.Refresh();
            NotifyPropertyChanged(nameof(HasResults));
        }
    }

    public string FiltersBadgeText
    {
        get
        {
            // Counts the filters whose selection is not the "all" option, and a null selection
            // also counts as applied. Two narrowed filters give "2", and none gives an empty
            // badge.
            var numberOfAppliedFilters = Filters.Count(f => f.SelectedOption?.IsAll != true);
            return numberOfAppliedFilters == 0 ? string.Empty : numberOfAppliedFilters.ToString();
        }
    }

    public string AddAVoiceButtonText { get; }
    public string AddAVoiceButtonToolTip { get; }
    public IconType? AddAVoiceButtonIcon { get; }

    public ICommand ClearFiltersCommand { get; }
    public ICommand AddAVoiceCommand { get; }
    public ICommand OpenVoiceLibraryCommand { get; }

    public AiAudioVoicesViewModel(AiAudioDialogViewModel parent, AiAudioVoicesProvider voicesProvider, AiAudioAnalyticsReporter analyticsReporter) : base(parent, analyticsReporter)
    {
        VoicesProvider = voicesProvider;
        // The rebuild throws away the filter objects, so the current selections are captured
        // first, keyed by filter label with the option value as the entry. ToDictionary needs the
        // labels to be distinct.
        VoicesProvider.VoicesLoaded += (_, _) =>
        {
            var currentFilters = Filters
                .ToDictionary(f => f.Display, f => f.SelectedOption.Value);
            var currentViewOption = SelectedView?.Display;
            // CreateFilters resets every filter to its first option and the view to its first
            // entry. The loops after it then put back each earlier choice whose label and value
            // still exist in the new data.
            CreateFilters();
            foreach (var filter in Filters)
            {
                if (currentFilters.TryGetValue(filter.Display, out var selectedOptionValue))
                {
                    var option = filter.Options.Find(o => o.Value == selectedOptionValue);
                    if (option != null)
                    {
                        filter.SelectedOption = option;
                    }
                }
            }
            var newViewOption = ViewOptions.Find(o => o.Display == currentViewOption);
            if (newViewOption != null)
            {
                SelectedView = newViewOption;
            }
            // A single refresh after all restores applies the final combination, because the
            // restores above may each have refreshed partway.
            Refresh();
        };
        VoicesProvider.FavoritesChanged += (_, _) =>
        {
            // Only a favorites-only view depends on favorite flags, so other views skip the
            // refresh.
            if (SelectedView is { ShowFavorites: true, ShowAll: false })
            {
                Refresh();
            }
        };

        VoicesView = new ListCollectionView(VoicesProvider.Voices)
        {
            Filter = Filter
        };
        // Sorting puts non-legacy voices first (false sorts before true), then orders by name
        // inside each group.
        VoicesView.SortDescriptions.Add(new SortDescription(nameof(MyVoice.IsLegacy), ListSortDirection.Ascending));
        VoicesView.SortDescriptions.Add(new SortDescription(nameof(MyVoice.Name), ListSortDirection.Ascending));

        ClearFiltersCommand = new Command(ClearFilters);
        OpenVoiceLibraryCommand = new Command(_ => GoToAddAVoiceService(AiAudioServiceType.VoiceLibrary));
        // Both commands are the same instance, so adding a voice and opening the library behave
        // identically.
        AddAVoiceCommand = OpenVoiceLibraryCommand;
        AddAVoiceButtonText = Properties.Resources.AiAudioVoiceLibraryButtonText;
        AddAVoiceButtonToolTip = Properties.Resources.AiAudioVoiceLibraryButtonToolTip;
        AddAVoiceButtonIcon = IconType.MusicFile;
    }

    internal void Refresh()
    {
        VoicesView.Refresh();
        NotifyPropertyChanged(nameof(HasResults));
    }

    /// <summary>
    /// Turns the container width into 3 to 5 columns. For example, a width of 1300 gives (1300 -
    /// 1100) / 400 = 0.5, which rounds up to 1, so the result is 4 columns.
    /// </summary>
    internal void CalculateNumberOfColumns(double containerWidth)
    {
        // The container can grow by a maximum of 400px (1500px - 1100px)
        // If the container width exceeds 1500px, we add a maximum of 2 columns.
        const double minimumContainerWidth = 1100;
        const double containerWidthIncreasePerColumn = 400;

        // Each started 400px beyond 1100px adds one column: 1100 or less gives 3, 1101 to 1500
        // gives 4, 1501 and above gives 5. At most 2 columns are added.
        var increaseInNumberOfColumns = Math.Min(2, Math.Max(0, (int)Math.Ceiling((containerWidth - minimumContainerWidth) / containerWidthIncreasePerColumn)));
        var totalNumberOfColumns = 3 + increaseInNumberOfColumns; // Always display at least 3 columns
        NumberOfColumns = totalNumberOfColumns;
    }

    internal void HandleAnimationFinish()
    {
        hideVoices = false;
        Refresh();
    }

    /// <summary>
    /// Applies FilterVoice again over the provider's list to find the position of the chosen voice
    /// among the current results. The position is -1 when the voice is null or not among them.
    /// </summary>
    internal override void UseVoice(AiConnectVoice voice)
    {
        var filteredVoices = VoicesProvider.Voices
            .Where(FilterVoice)
            .ToList();
        var itemIndex = filteredVoices.FindIndex(v => v.Id == voice?.Id);

        TrackAnalytics(
            "Search Item Selected",
            GetSearchAnalytics("search_location")
                .SetItem("search_item_id", voice?.Id)
                .SetItem("search_item_name", voice?.Name)
                .SetItem("search_item_position", itemIndex)
                .SetItem("search_results_displayed", filteredVoices.Count));
    }

    internal override void OnBeforeSelected()
    {
        // Sets the flag before the refresh so the list empties at once when this tab is about to
        // be shown. HandleAnimationFinish clears it.
        hideVoices = true;
        Refresh();
    }

    /// <summary>
    /// Builds one filter per voice property. Each one gets an option for every non-null value found
    /// across all loaded voices, added in sorted value order.
    /// </summary>
    private void CreateFilters()
    {
        var filtersDefinitions = new List<VoiceFilter>
        {
            new VoiceFilter(Properties.Resources.AiVoiceSourceLabel, nameof(MyVoice.Source), voice => voice.Source),
            new VoiceFilter(Properties.Resources.AiVoiceGenderLabel, nameof(MyVoice.Gender), voice => voice.Gender),
            new VoiceFilter(Properties.Resources.AiVoiceAgeLabel, nameof(MyVoice.Age), voice => voice.Age),
            new VoiceFilter(Properties.Resources.AiVoiceLanguageLabel, nameof(MyVoice.Language), voice => voice.Language),
            new VoiceFilter(Properties.Resources.AiVoiceAccentLabel, nameof(MyVoice.Accent), voice => voice.Accent)
        };
        
        foreach (var filter in filtersDefinitions)
        {
            var filterOptions = new List<VoiceFilterOption>();
            foreach (var voice in VoicesProvider.Voices)
            {
                var value = filter.PropertyAccessor(voice);
                if (value != null)
                {
                    filterOptions.Add(new VoiceFilterOption(value));
                }
            }

            foreach (var option in filterOptions.OrderBy(o => o.Value))
            {
                filter.AddOption(option);
            }
        }

        // One or less option is not really a filter
        filtersDefinitions.RemoveAll(f => f.Options.Count is 1 or 2);

        // Forward filter changes to the analytics reporter, in addition to the regular filter logic
        foreach (var filter in filtersDefinitions)
        {
            // Each selection change reports analytics, updates the badge count and refreshes the
            // list. Because this is wired before ClearFilters runs below, the initial selection
            // raises these handlers too.
            filter.SelectionChanged += (filterObj, previousOption) =>
            {
                TrackFilterChangeAnalytics(filterObj, previousOption);
                NotifyPropertyChanged(nameof(FiltersBadgeText));
                VoicesView.Refresh();
                NotifyPropertyChanged(nameof(HasResults));
            };
        }

        Filters = filtersDefinitions;
        ViewOptions =
        [
            new ViewOption(Properties.Resources.AiVoiceViewAll, true, true, true),
            new ViewOption(Properties.Resources.AiVoiceViewFavorites, false, false, true),
            new ViewOption(Properties.Resources.AiVoiceViewInProject, false, true, false)
        ];
        
        // Subscriptions must exist before this call, and the filters must already be assigned,
        // since ClearFilters walks the Filters property.
        ClearFilters();
        SelectedView = ViewOptions.First();
    }

    private void ClearFilters()
    {
        foreach (var filter in Filters)
        {
            // Each filter goes back to its first option. The badge logic treats an option whose
            // IsAll is set as "no filter applied".
            filter.SelectedOption = filter.Options.First();
        }
    }

    private bool Filter(object obj)
    {
        if (obj is not MyVoice voice) return false;
        return FilterVoice(voice);
    }

    /// <summary>
    /// A voice has to match the search term and every filter. When the selected view is not the all
    /// view, it must also be a favorite if the view shows favorites, and be in the project if the
    /// view shows project voices.
    /// </summary>
    private bool FilterVoice(MyVoice voice)
    {
        // While hideVoices is set, every voice is rejected, which empties the view during the tab
        // animation.
        if (hideVoices) return false;
        var match = voice.IsSearchMatch(searchTerm);
        foreach (var filter in Filters)
        {
            if (!filter.IsMatch(voice))
            {
                match = false;
            }
        }
        
        if (SelectedView is { ShowAll: false })
        {
            if ((SelectedView.ShowFavorites && !voice.IsFavorite) ||
                (SelectedView.ShowInProject && !voice.IsInProject))
            {
                match = false;
            }
        }

        return match;
    }

    /// <summary>
    /// Switches the parent dialog to the requested service. If the parent then holds a voice
    /// library view model, that model records a view.
    /// </summary>
    private void GoToAddAVoiceService(AiAudioServiceType service)
    {
        parent.SelectService(service);
        if (service == AiAudioServiceType.VoiceLibrary && parent.SelectedService is VoiceLibraryViewModel viewModel)
        {
            viewModel.TrackView();
        }
    }

    private IDictionary<string, object> GetSearchAnalytics(string locationKey)
    {
        // Every search event carries the current selection of each filter, keyed by filter key,
        // together with this tab's fixed search location.
        return analyticsReporter.GetSearchAnalytics(locationKey, SearchLocation, Filters
            .Select(f => new FilterAnalyticData(f.Key, GetFilterValue(f.SelectedOption))));
    }

    private IDictionary<string, object> GetFilterChangeAnalyticData(VoiceFilter filter, VoiceFilterOption previousValue)
    {
        return GetSearchAnalytics("filter_location")
            .SetItem("filter_name", filter.Key)
            .SetItem("filter_value", GetFilterValue(filter.SelectedOption))
            .SetItem("filter_previous_values", GetFilterValue(previousValue));
    }
    
    private void TrackFilterChangeAnalytics(object filterObj, VoiceFilterOption previousOption)
    {
        // Events with no previous option, or with a sender that is not a VoiceFilter, are not
        // reported.
        if (filterObj is not VoiceFilter filter || previousOption is null) return;
        TrackAnalytics("Filter Applied", GetFilterChangeAnalyticData(filter, previousOption));
    }

    private static string GetFilterValue(VoiceFilterOption voiceFilterOption)
    {
        // An "all" option is reported as the shared AllValue rather than its own value.
        return voiceFilterOption.IsAll ? AllValue : voiceFilterOption.Value;
    }
}
